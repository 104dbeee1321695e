// Stand-in for Android starting the app. Its argument, if given, is the converter service's base
// URL (e.g. http://127.0.0.1:5080). It creates MainActivity and runs its OnCreate, then prints
// the main page's rows (name and status) once it has loaded and whenever they change. Each line
// typed afterwards is the user's touch: the text of a toolbar item, button or row taps it ("+" is
// the floating button), "hold NAME" long-presses a row, "icon NAME" taps a row's status icon,
// "type TEXT" types into the entry, "outside" taps outside the popup, "back" presses Back. The
// file picker and alerts take their answers from the same input.
using System;
using System.Threading;
using Micro.Galvevia;
using Micro.Galvevia.Droid;
using Micro.Galvevia.ViewModels;
using Xamarin.Forms;

if (args.Length > 0)
{
    Constants.ServiceUrl.ApiBaseUrl = args[0];
}

var activity = new MainActivity();
activity.PerformCreate(null);

var viewModel = (MainViewModel)((NavigationPage)Application.Current.MainPage).RootPage.BindingContext;
var printed = false;
void PrintRows()
{
    printed = true;
    Console.WriteLine($"files ({viewModel.Items.Count}):");
    foreach (var row in viewModel.Items)
    {
        Console.WriteLine($"  {row.FileName}  {row.ProgressStatus}");
    }
}
viewModel.Items.CollectionChanged += (sender, e) => PrintRows();
SpinWait.SpinUntil(() => !viewModel.IsBusy);
if (!printed)
{
    PrintRows();
}

string line;
while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
{
    if (line == "back")
    {
        activity.OnBackPressed();
    }
    else if (line == "outside")
    {
        activity.TapOutside();
    }
    else if (line.StartsWith("hold "))
    {
        activity.Hold(line.Substring(5));
    }
    else if (line.StartsWith("icon "))
    {
        activity.TapIcon(line.Substring(5));
    }
    else if (line.StartsWith("type "))
    {
        activity.Type(line.Substring(5));
    }
    else
    {
        activity.Tap(line);
    }
}
