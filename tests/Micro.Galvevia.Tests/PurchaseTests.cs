/*
 * Covers in-app purchases with the store in its unpaid state. The constructor lists two products
 * with prices. Tests add existing purchases before Start, then check the purchase page, a buy that
 * fails, and the four-hour limit on Add, which offers buying Unlimited Conversion or waiting.
 */
using System;
using System.Linq;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Pages;
using Micro.Galvevia.ViewModels;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class PurchaseTests : AppTest
    {
        private const string RemoveAds = "com.micro.galvevia.removeads";
        private const string Unlimited = "com.micro.galvevia.unlimited";

        public PurchaseTests()
        {
            // The base constructor has already cleared the product list, so these two are the only
            // products for sale.
            CrossInAppBilling.Current.Products.Add(new InAppBillingProduct { ProductId = RemoveAds, LocalizedPrice = "$1.99" });
            CrossInAppBilling.Current.Products.Add(new InAppBillingProduct { ProductId = Unlimited, LocalizedPrice = "$4.99" });
        }

        private CartViewModel OpenPurchasePage()
        {
            Activity.Tap("Purchase");
            // Waits until the purchase page is current and its product list has loaded, which
            // happens after the page appears.
            WaitUntil(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is PurchasePage page && ((CartViewModel)page.BindingContext).AvailableProducts.Any());
            return (CartViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext;
        }

        [Fact]
        public void ThePurchasePageListsTheProductsForSaleWithTheirPrices()
        {
            Start();

            var cart = OpenPurchasePage();

            Assert.Equal(new[] { "Remove Ads $1.99", "Unlimited Conversion $4.99" }, cart.AvailableProducts.Select(p => $"{p.Name} {p.Price}"));
            Assert.Empty(cart.PurchasedProducts);
        }

        [Fact]
        public void AnUnlimitedPurchaseInTheStoreIsListedAsBoughtAndUnlocksConversions()
        {
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = Unlimited });
            Start();

            var cart = OpenPurchasePage();

            Assert.Equal("Unlimited Conversion", cart.PurchasedProducts.Single().Name);
            // A product that was already bought moves from the available list to the purchased
            // list.
            Assert.Equal("Remove Ads", cart.AvailableProducts.Single().Name);
            Assert.True(Settings.IsUnlimited);
        }

        [Fact]
        public void BuyingFromTheUnpaidStoreFailsAndUnlocksNothing()
        {
            Start();
            OpenPurchasePage();

            Activity.Tap("Unlimited Conversion");

            // Buying in the unpaid store shows an error alert. Nothing is unlocked and ads stay
            // on.
            WaitUntil(() => Output.Contains("alert: Error: Failed to make the purchase [OK]"));
            Assert.False(Settings.IsUnlimited);
            Assert.True(Settings.HasAds);
        }

        [Fact]
        public void AddWithinFourHoursOfAConversionOffersThePurchaseOrTheWait()
        {
            // Four hours minus 90 minutes leaves 150 minutes, less the moments since this line
            // ran. Cut down to whole minutes that reads 2 hours, 29 minutes.
            Settings.LastConverted = DateTime.UtcNow.AddMinutes(-90);
            Start();

            Activity.Tap("Add");
            Assert.IsType<ConfirmPurchase>(PopupNavigation.PopupStack.Single());
            Assert.Contains("Wait for: 2 hours, 29 minutes", Output);

            Activity.Tap("Purchase ($4.99)");
            WaitUntil(() => Output.Contains("alert: Error: Failed to make the purchase [OK]"));
            Assert.False(Settings.IsUnlimited);

            Activity.Tap("Cancel");
            Assert.Empty(PopupNavigation.PopupStack);
            // The file picker never printed its prompt, so Cancel did not go on to a pick.
            Assert.DoesNotContain("pick a file", Output);
        }

        [Fact]
        public void AnUnlimitedUserGoesStraightToThePicker()
        {
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = Unlimited });
            // A conversion just now would normally force a wait, yet Unlimited skips it.
            Settings.LastConverted = DateTime.UtcNow;
            Start();

            Activity.Tap("Add");

            Assert.Contains("pick a file", Output);
            Assert.Empty(PopupNavigation.PopupStack);
        }
    }
}
