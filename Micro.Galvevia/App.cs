/*
 * Starts the shared app. Each launch raises the stored open count by one, and the main page gets a
 * MainViewModel inside a navigation stack. Only when ads are on is an interstitial given its unit
 * id and then loaded.
 */
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Pages;
using Micro.Galvevia.Renderers.Admob;
using Micro.Galvevia.ViewModels;
using Xamarin.Forms;

namespace Micro.Galvevia
{
    public class App : Application
    {
        public App()
        {
            // Every start counts towards the rate-app prompt.
            Settings.AppOpenCount++;

            MainPage = new NavigationPage(new MainPage { BindingContext = new MainViewModel() });

            if (Settings.HasAds)
            {
                var interstitial = DependencyService.Get<IAdmobInterstitial>();
                interstitial.AdUnitId = AdmobId.AdsInterstitial;
                interstitial.Load();
            }
        }
    }
}
