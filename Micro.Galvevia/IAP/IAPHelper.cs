/*
 * Keeps the store's product details and the user's purchases in static properties, and turns owned
 * products into app settings. EnsureDataLoaded calls LoadProducts and then LoadPurchased while
 * either cached product lacks a ProductId. Each loader connects to the billing service, runs its
 * query and disconnects in its finally block. Exceptions show a toast instead of reaching the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Micro.Galvevia.Helpers;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

namespace Micro.Galvevia.IAP
{
    public static class IAPHelper
    {
        /// <summary>
        /// The properties start as empty products, so the first call loads. Later calls load again
        /// only while either product still has no ProductId.
        /// </summary>
        public static async Task EnsureDataLoaded()
        {
            if (string.IsNullOrEmpty(RemoveAds?.ProductId) || string.IsNullOrEmpty(UnlimitedConversion?.ProductId))
            {
                await LoadProducts();
                await LoadPurchased();
            }
        }

        /// <summary>
        /// LoadPurchased replaces this whole list, and it becomes null if the store returns no
        /// list.
        /// </summary>
        public static List<InAppBillingPurchase> PurchasedProducts { get; set; } = new List<InAppBillingPurchase>();

        public static async Task LoadPurchased()
        {
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync();

                if (connected)
                {
                    var items = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase,
                        new IAPVerify());

                    // A null result from the store leaves the list null, and the check below
                    // allows for that.
                    PurchasedProducts = items?.ToList();

                    if (PurchasedProducts != null)
                    {
                        //Check Unlimited
                        if (PurchasedProducts.Any(p => p.ProductId == IAPConstants.UnlimitedConversion))
                        {
                            // Settings change only in the owned direction here. A missing purchase
                            // does not reset IsUnlimited or HasAds.
                            Helpers.Settings.IsUnlimited = true;
                        }

                        //Check Remove Ads
                        if (PurchasedProducts.Any(p => p.ProductId == IAPConstants.RemoveAds))
                        {
                            Helpers.Settings.HasAds = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Extenstions.ToToast(
                    "Error occurred while retrieving purchased items. Check you connection and try again.");
            }
            finally
            {
                try
                {
                    // Disconnect errors are ignored so that they do not replace the loader's own
                    // result.
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch (Exception e)
                {
                    // ignored
                }
            }
        }

        public static async Task LoadProducts()
        {
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync();
                if (connected)
                {
                    // Both product IDs are requested in a single query.
                    var items = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase,
                        IAPConstants.RemoveAds, IAPConstants.UnlimitedConversion);

                    if (items != null)
                    {
                        // A product missing from the result becomes an empty InAppBillingProduct,
                        // so these properties never become null.
                        UnlimitedConversion = items.FirstOrDefault(p => p.ProductId == IAPConstants.UnlimitedConversion) ?? new InAppBillingProduct();
                        RemoveAds = items.FirstOrDefault(p => p.ProductId == IAPConstants.RemoveAds) ?? new InAppBillingProduct();
                    }
                    else
                    {
                        UnlimitedConversion = new InAppBillingProduct();
                        RemoveAds = new InAppBillingProduct();
                    }
                }
            }
            catch (Exception ex)
            {
                Extenstions.ToToast(
                    "Error occurred while retrieving purchased items. Check you connection and try again.");
            }
            finally
            {
                try
                {
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch (Exception e)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Store details for each product, matched by product ID in LoadProducts.
        /// </summary>
        public static InAppBillingProduct RemoveAds { get; set; } = new InAppBillingProduct();

        public static InAppBillingProduct UnlimitedConversion { get; set; } = new InAppBillingProduct();
    }
}
