using Android.Gms.Ads;
using Android.Widget;
using Micro.Galvevia.Renderers.Admob;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(Micro.Galvevia.Droid.Renderers.Admob.AdmobInterstitial))]

namespace Micro.Galvevia.Droid.Renderers.Admob
{
    public class AdmobInterstitial : IAdmobInterstitial
    {
        private readonly InterstitialAd _ad;

        public AdmobInterstitial()
        {
            var context = Application.Context;
            _ad = new InterstitialAd(context);
            var adListener = new InterstitialAdListener(this, _ad);
            _ad.AdListener = adListener;
        }

        public string AdUnitId
        {
            get
            {
                return _ad.AdUnitId;
            }
            set
            {
                if (string.IsNullOrEmpty(_ad.AdUnitId))
                {
                    _ad.AdUnitId = value;
                }
            }
        }

        public void Load()
        {
            var builder = new AdRequest.Builder();
#if DEBUG
            builder.AddTestDevice("YOUR_TEST_DEVICE_ID_1");
            builder.AddTestDevice("YOUR_TEST_DEVICE_ID_2");
            builder.AddTestDevice(AdRequest.DeviceIdEmulator);
#endif
            _ad.LoadAd(builder.Build());
        }

        public void Show()
        {
            if (_ad == null)
            {
                return;
            }

            if (_ad.IsLoaded)
            {
                _ad.Show();
            }
            else
            {
                Load();
            }
        }
    }

    public class InterstitialAdListener : AdListener
    {
        private readonly InterstitialAd _ad;

        private readonly AdmobInterstitial _holder;

        public InterstitialAdListener(AdmobInterstitial holder, InterstitialAd ad)
        {
            _holder = holder;
            _ad = ad;
        }

        public override void OnAdClosed()
        {
            base.OnAdClosed();
            _holder.Load();
        }
    }
}
