namespace Micro.Galvevia.Renderers.Admob
{
    /// Mapping delegate for loaded ad view events.
    public delegate void AdMobViewLoaded(object sender, AdMobViewLoadedEventArgs args);

    /// A list of supported ad sizes.
    /// <para>See Google documentation for the legacy list of supported <seealso href="https://developers.google.com/android/reference/com/google/android/gms/ads/AdSize?hl=zh-cn#BANNER">AdSizes</seealso>.</para>
    public enum AdSizeEx
    {
        /// <summary>
        /// Member order fixes the underlying int values. Add new sizes at the end if these values
        /// cross into platform code.
        /// </summary>
        Banner,
        Fluid,
        FullBanner,
        LargeBanner,
        Leaderboard,
        MediumRectangle,
        SmartBanner,
        WideSkyscraper
    }
}
