using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Micro.Galvevia.IAP
{
    public class IAPVerify : IInAppBillingVerifyPurchase
    {
        const string key1 = "YOUR_LICENSE_KEY_PART_1";
        const string key2 = "YOUR_LICENSE_KEY_PART_2";
        const string key3 = "YOUR_LICENSE_KEY_PART_3";
        
        /// <summary>
        /// Every purchase is accepted as it is. Neither signedData nor signature is examined.
        /// </summary>
        public Task<bool> VerifyPurchase(string signedData, string signature)
        {
            // Return "true" to continue
            // Return "false" to stop the purchase, we shouldn't finish it
            // Because we don't use a backend, we can't verify it
            return Task.FromResult(true);
        }
    }
}
