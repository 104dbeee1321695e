/*
 * Builds the cart's two lists from the in-app purchase data. Products already bought are shown as
 * unlocked. The remove-ads and unlimited-conversion products not yet bought are offered as locked,
 * with their localized price. Each list is replaced as a whole on every load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Micro.Galvevia.IAP;
using Micro.Galvevia.Models;
using MvvmHelpers;

namespace Micro.Galvevia.ViewModels
{
    public class CartViewModel : BaseNavigationViewModel
    {
        public ObservableRangeCollection<ConversionModel> AvailableProducts { get; set; }
        public ObservableRangeCollection<ConversionModel> PurchasedProducts { get; set; }

        public CartViewModel()
        {
            AvailableProducts = new ObservableRangeCollection<ConversionModel>();
            PurchasedProducts = new ObservableRangeCollection<ConversionModel>();
        }

        /// <summary>
        /// Sets IsBusy for the whole load and clears it only after both lists have been replaced.
        /// </summary>
        public async Task LoadProducts()
        {
            IsBusy = true;

            // Waits for the purchase data to load before any of it is read.
            await IAPHelper.EnsureDataLoaded();

            var productIds = IAPHelper.PurchasedProducts.Select(p => p.ProductId).ToList();

            // Keeps only the two known product ids; other purchases are ignored. A product that
            // appears twice in the purchase list appears twice here.
            var purchasedProducts = IAPHelper.PurchasedProducts.Where(p => p.ProductId == IAPConstants.UnlimitedConversion || p.ProductId == IAPConstants.RemoveAds).Select(p => new ConversionModel
            {
                Type = p.ProductId == IAPConstants.UnlimitedConversion ? ConversionType.Unlimited : ConversionType.RemoveAds,
                Status = ConversionStatus.Unlocked
            }).ToList();

            // ReplaceRange swaps the contents with a single change notification instead of one per
            // item.
            this.PurchasedProducts.ReplaceRange(purchasedProducts);

            var availableProducts = new List<ConversionModel>();

            // Example: if only RemoveAds was bought, PurchasedProducts holds RemoveAds as unlocked
            // and AvailableProducts holds only UnlimitedConversion at its localized price.
            if (!productIds.Contains(IAPConstants.RemoveAds))
            {
                var removeAdsConversion = new ConversionModel
                {
                    Type = ConversionType.RemoveAds,
                    Price = IAPHelper.RemoveAds.LocalizedPrice,
                    Status = ConversionStatus.Locked
                };

                availableProducts.Add(removeAdsConversion);
            }

            if (!productIds.Contains(IAPConstants.UnlimitedConversion))
            {
                var unlimitedConversion = new ConversionModel
                {
                    Type = ConversionType.Unlimited,
                    Price = IAPHelper.UnlimitedConversion.LocalizedPrice,
                    Status = ConversionStatus.Locked
                };

                availableProducts.Add(unlimitedConversion);
            }

            AvailableProducts.ReplaceRange(availableProducts);

            IsBusy = false;
        }
    }
}
