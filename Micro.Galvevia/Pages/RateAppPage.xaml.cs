/*
 * A popup offering three buttons: Rate clears Settings.CanShowRateApp and opens the store link,
 * Explore opens the publisher link, and Later only closes; each handler ends by popping the
 * topmost popup with animation.
 */
using System;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static Micro.Galvevia.Constants;
using Micro.Galvevia.Helpers;

namespace Micro.Galvevia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RateAppPage : PopupPage
	{
		public RateAppPage()
		{
			InitializeComponent();
		}

        async void Rate_OnClicked(object sender, EventArgs e)
        {
            // Cleared first, so it is already false before the store link opens.
            Settings.CanShowRateApp = false;
            // OnPlatform takes iOS, Android and Windows values in that order.
            Device.OpenUri(new Uri(Device.OnPlatform(AppInfo.iOSUrl, AppInfo.AndroidUrl, AppInfo.WindowUrl)));
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        async void ExploreApp_OnClicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Device.OnPlatform(AppInfo.iOSPublisherUrl, AppInfo.AndroidPublisherUrl, AppInfo.WindowPublisherUrl)));
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        async void Later_OnClicked(object sender, EventArgs e)
        {
            // CanShowRateApp is left unchanged here.
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }
	}
}
