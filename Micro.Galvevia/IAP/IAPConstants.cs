/*
 * Product IDs are the device package name plus a fixed suffix, looked up from IDevice on every
 * read.
 */
using Micro.Galvevia.Interfaces;
using Xamarin.Forms;

namespace Micro.Galvevia.IAP
{
    public class IAPConstants
    {
        public static string RemoveAds => $"{DependencyService.Get<IDevice>().PackageName}.removeads";
        public static string UnlimitedConversion => $"{DependencyService.Get<IDevice>().PackageName}.unlimited";
    }
}
