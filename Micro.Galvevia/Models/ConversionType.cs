/*
 * Two options, and Unlimited, as 0, is the default.
 */
namespace Micro.Galvevia.Models
{
    public enum ConversionType
    {
        Unlimited,
        RemoveAds
    }
}
