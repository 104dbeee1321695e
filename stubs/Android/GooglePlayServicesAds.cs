// Stand-in for Xamarin.GooglePlayServices.Ads (no ad service is reachable here): every ad loads at
// once, a shown interstitial is closed by the user at once, and what the device shows is printed.
using System;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdLoaded()
        {
        }

        public virtual void OnAdClosed()
        {
        }
    }

    public class AdRequest
    {
        public const string DeviceIdEmulator = "B3EEABB8EE11C2BE770B684D95219ECB";

        public class Builder
        {
            /// <summary>
            /// The device ID is ignored, so every request built is the same; the Google Mobile Ads
            /// SDK keeps it so that device is served test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        private const int FullWidth = -1;
        private const int Auto = -2;

        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize FullBanner = new AdSize(468, 60);
        public static readonly AdSize LargeBanner = new AdSize(320, 100);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize WideSkyscraper = new AdSize(160, 600);
        public static readonly AdSize SmartBanner = new AdSize(FullWidth, Auto);
        public static readonly AdSize Fluid = new AdSize(FullWidth, Auto);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>A full-width size spans the screen; an automatic height is 50 dp.</summary>
        public int GetWidthInPixels(Context context) => Width == FullWidth ? context.Resources.DisplayMetrics.WidthPixels : (int)(Width * context.Resources.DisplayMetrics.Density);

        /// <summary>
        /// An automatic height is always 50 dp here, while in the Google Mobile Ads SDK a smart
        /// banner's height depends on the screen's height.
        /// </summary>
        public int GetHeightInPixels(Context context) => (int)((Height == Auto ? 50 : Height) * context.Resources.DisplayMetrics.Density);
    }

    public class AdView : View
    {
        public AdView(Context context) : base(context)
        {
        }

        public AdListener AdListener { get; set; }

        public AdSize AdSize { get; set; }

        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine($"ad: banner {AdUnitId} loaded");
            // OnAdLoaded runs before LoadAd returns, on the caller's thread, while the Google
            // Mobile Ads SDK loads over the network and reports later, possibly a failure.
            AdListener?.OnAdLoaded();
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context)
        {
        }

        public AdListener AdListener { get; set; }

        public string AdUnitId { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            Console.WriteLine($"ad: interstitial {AdUnitId} loaded");
            AdListener?.OnAdLoaded();
        }

        public void Show()
        {
            IsLoaded = false;
            Console.WriteLine($"ad: interstitial {AdUnitId} shown and closed");
            AdListener?.OnAdClosed();
        }
    }
}
