// Stand-in for Android starting the app: it creates MainActivity and runs its OnCreate, then prints
// the main page's rows (name and status) once it has loaded and whenever they change. Each line
// typed afterwards is the user's touch: the text of a toolbar item or button taps it ("+" is the
// floating button), "back" presses Back. The file picker and alerts take their answers from the
// same input.
using System;
using System.Threading;
using Micro.Galvevia.Droid;
using Micro.Galvevia.ViewModels;
using Xamarin.Forms;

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
    else
    {
        activity.Tap(line);
    }
}
