// Stand-in for the Rg.Plugins.Popup package (not served by any registry here): only the members
// the app calls. A popup is a page of the application pushed over the current one; its animation
// is not played.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly List<PopupPage> Stack = new List<PopupPage>();

        /// <summary>The open popups, the top one last.</summary>
        public static IReadOnlyList<PopupPage> PopupStack => Stack.ToArray();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (Stack)
            {
                Stack.Add(page);
            }
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (Stack)
            {
                page = Stack[Stack.Count - 1];
                Stack.RemoveAt(Stack.Count - 1);
            }
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
