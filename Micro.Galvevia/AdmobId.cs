/*
 * Holds the two ad unit identifiers as static strings for callers to read.
 */
namespace Micro.Galvevia
{
    public class AdmobId
    {
        public static string AdsInterstitial = "YOUR_ADMOB_INTERSTITIAL_ID";
        public static string AdsSmallBanner = "YOUR_ADMOB_BANNER_ID";
    }
}
