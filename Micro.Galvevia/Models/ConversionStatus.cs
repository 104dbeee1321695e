/*
 * Two-valued status, and Locked, as 0, is the default.
 */
namespace Micro.Galvevia.Models
{
    public enum ConversionStatus
    {
        Locked,
        Unlocked
    }
}
