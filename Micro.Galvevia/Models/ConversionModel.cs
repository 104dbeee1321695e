/*
 * Describes one purchasable item for display. Type selects its name, icon and store product ID,
 * and Status selects a done or lock icon and a colour. The computed properties are worked out
 * again on each read, so they follow changes to Type or Status without raising any change event.
 * The caller sets Price.
 */
using Micro.Galvevia.IAP;
using Xamarin.Forms;

namespace Micro.Galvevia.Models
{
    public class ConversionModel
    {
        public ConversionType Type { get; set; }

        public string Name => GetName();

        public string Icon => GetIcon();

        public ConversionStatus Status { get; set; }

        public string StatusIcon => GetStatusIcon();

        public Color StatusColor => GetStatusColor();

        public string ProductId => GetProductId();

        public string Price { get; set; }

        /// <summary>
        /// Any Type other than Unlimited or RemoveAds gives an empty string here, and GetName and
        /// GetProductId do the same.
        /// </summary>
        private string GetIcon()
        {
            switch (Type)
            {
                case ConversionType.Unlimited:
                    return "ic_all_inclusive_black_24dp";
                case ConversionType.RemoveAds:
                    return "ic_block_black_24dp";
            }
            return string.Empty;
        }

        private string GetName()
        {
            switch (Type)
            {
                case ConversionType.Unlimited:
                    return "Unlimited Conversion";
                case ConversionType.RemoveAds:
                    return "Remove Ads";
            }
            return string.Empty;
        }

        /// <summary>
        /// Only Unlocked shows the done icon, and every other status shows the lock.
        /// </summary>
        private string GetStatusIcon()
        {
            if (Status == ConversionStatus.Unlocked)
            {
                return "ic_done_black_24dp";
            }
            return "ic_lock_outline_black_24dp";
        }

        private Color GetStatusColor()
        {
            if (Status == ConversionStatus.Unlocked)
            {
                return ColorEx.Primary;
            }
            return Color.Red;
        }

        /// <summary>
        /// Each read goes through IAPConstants, which queries the IDevice service.
        /// </summary>
        private string GetProductId()
        {
            switch (Type)
            {
                case ConversionType.Unlimited:
                    return IAPConstants.UnlimitedConversion;
                case ConversionType.RemoveAds:
                    return IAPConstants.RemoveAds;
            }
            return string.Empty;
        }
    }
}
