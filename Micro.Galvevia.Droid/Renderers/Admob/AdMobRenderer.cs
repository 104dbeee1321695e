using Android.Gms.Ads;
using Micro.Galvevia.Droid.Renderers.Admob;
using Micro.Galvevia.Renderers.Admob;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AdSize = Android.Gms.Ads.AdSize;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobRenderer))]
namespace Micro.Galvevia.Droid.Renderers.Admob
{
    public class AdMobRenderer : ViewRenderer<AdMobView, AdView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);

            if (Control == null && e.NewElement != null)
            {
                var adView = new AdView(Forms.Context);
                adView.AdListener = new AdmobBannerListener(e.NewElement, adView);
                adView.AdSize = MapSize(e.NewElement.AdSize);
                adView.AdUnitId = e.NewElement.AdUnitId;

                var adRequestBuilder = new AdRequest.Builder();
#if DEBUG
                adRequestBuilder.AddTestDevice("YOUR_TEST_DEVICE_ID_1");
                adRequestBuilder.AddTestDevice("YOUR_TEST_DEVICE_ID_2");
                adRequestBuilder.AddTestDevice(AdRequest.DeviceIdEmulator);
#endif
                adView.LoadAd(adRequestBuilder.Build());

                SetNativeControl(adView);
            }
        }

        private AdSize MapSize(AdSizeEx adSize)
        {
            switch (adSize)
            {
                case AdSizeEx.Banner:
                    return AdSize.Banner;
                case AdSizeEx.Fluid:
                    return AdSize.Fluid;
                case AdSizeEx.FullBanner:
                    return AdSize.FullBanner;
                case AdSizeEx.LargeBanner:
                    return AdSize.LargeBanner;
                case AdSizeEx.Leaderboard:
                    return AdSize.Leaderboard;
                case AdSizeEx.MediumRectangle:
                    return AdSize.MediumRectangle;
                case AdSizeEx.SmartBanner:
                    return AdSize.SmartBanner;
                case AdSizeEx.WideSkyscraper:
                    return AdSize.WideSkyscraper;
            }

            return AdSize.Banner;
        }
    }
    
    public class AdmobBannerListener : AdListener
    {
        private readonly AdMobView _adModView;

        private readonly AdView _adView;

        public AdmobBannerListener(AdMobView holder, AdView adView)
        {
            _adModView = holder;
            _adView = adView;
        }
        
        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            float scale = Forms.Context.Resources.DisplayMetrics.Density;
            var width = _adView.AdSize.GetWidthInPixels(Forms.Context);
            var height = _adView.AdSize.GetHeightInPixels(Forms.Context);
            _adModView.OnAdMobViewLoaded(width / scale, height / scale);
        }
    }
}
