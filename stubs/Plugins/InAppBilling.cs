// Stand-in for Plugin.InAppBilling (not served by any registry here): the store answers unpaid.
// It offers no products and holds no purchases unless a test puts them into Products or Purchases,
// and PurchaseAsync never buys anything.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature);
    }
}

namespace Plugin.InAppBilling
{
    public class CrossInAppBilling
    {
        public static CrossInAppBilling Current { get; } = new CrossInAppBilling();

        public List<InAppBillingProduct> Products { get; } = new List<InAppBillingProduct>();

        public List<InAppBillingPurchase> Purchases { get; } = new List<InAppBillingPurchase>();

        public Task<bool> ConnectAsync()
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(Products.Where(p => productIds.Contains(p.ProductId)).ToList());
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase)
        {
            // verifyPurchase is never called, so every purchase in Purchases is returned; the
            // plugin on Android checks each purchase's signature with it and leaves out those that
            // fail.
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(Purchases.ToList());
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase)
        {
            return Task.FromResult<InAppBillingPurchase>(null);
        }
    }
}
