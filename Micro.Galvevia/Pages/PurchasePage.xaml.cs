/*
 * Lists in-app products for the CartViewModel set as BindingContext and buys the one tapped. The
 * products reload each time the page appears. A tap connects to the billing service and buys the
 * product, then refreshes the purchased flags and the list; the service is disconnected afterwards
 * whether the purchase worked or not.
 */
using System;
using Micro.Galvevia.IAP;
using Micro.Galvevia.Models;
using Micro.Galvevia.ViewModels;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Xamarin.Forms;

namespace Micro.Galvevia.Pages
{
    public partial class PurchasePage : ContentPage
    {
        /// <summary>
        /// Null when the binding context is not a CartViewModel, in which case the LoadProducts
        /// calls below throw NullReferenceException.
        /// </summary>
        protected CartViewModel ViewModel => BindingContext as CartViewModel;

        public PurchasePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.LoadProducts();
        }

        async void Available_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only products still for sale are listed here.
            var product = (ConversionModel)e.Item;
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync();
                if (!connected)
                {
                    await this.DisplayAlert("Connectivity Error", "Unable to connect to the internet.", "OK");
                    return;
                }
                var purchase = await CrossInAppBilling.Current.PurchaseAsync(product.ProductId, ItemType.InAppPurchase, "payload", new IAPVerify());

                // A null purchase shows the error and returns before the flags and lists are
                // refreshed, so they stay as they were.
                if (purchase == null)
                {
                    await this.DisplayAlert("Error", "Failed to make the purchase", "OK");
                    return;
                }

                // Sets the flags of what was bought, then moves it to the purchased list.
                await IAPHelper.LoadPurchased();
                await ViewModel.LoadProducts();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // Disconnect errors are swallowed so that they cannot replace an exception, or cut
                // short an alert, raised by the purchase itself.
                try
                {
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch
                {
                }
            }
        }
    }
}
