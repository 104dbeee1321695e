/*
 * Shows a popup that either sells a one-time unlimited-conversion purchase or tells the user how
 * long to wait before the next conversion. The constructor builds the message from
 * Settings.LastConverted and shows the localized price from IAPHelper. When Settings.IsUnlimited
 * is already set, Purchase_OnClicked skips billing. Otherwise it connects through
 * CrossInAppBilling, makes the purchase, sets the flag and refreshes purchases. StartConvertFile
 * then broadcasts the Purchased message and closes the popup.
 */
using System;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.IAP;
using FormsToolkit;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace Micro.Galvevia.Pages
{
    public partial class ConfirmPurchase : PopupPage
    {
        public ConfirmPurchase()
        {
            InitializeComponent();
            // The remaining wait is four hours minus the time since the last conversion. A
            // conversion 1h30m ago gives 2h30m, shown as "2 hours, 30 minutes".
            var hours = TimeSpan.FromHours(4);
            var nextConversion = DateTime.UtcNow - Settings.LastConverted.ToUniversalTime();
            var remainingTime = hours - nextConversion;

            var formattedString = new FormattedString();
            formattedString.Spans.Add(new Span { Text = "Purchase " });
            formattedString.Spans.Add(new Span { Text = "Unlimited Conversion ", FontAttributes = FontAttributes.Bold });
            formattedString.Spans.Add(new Span { Text = "once and have your conversion within seconds" });
            formattedString.Spans.Add(new Span { Text = $"{Environment.NewLine}or{Environment.NewLine}" });
            formattedString.Spans.Add(new Span { Text = $"Wait for: {remainingTime.Hours} hours, {remainingTime.Minutes} minutes" });

            lblText.FormattedText = formattedString;
            btnPurchase.Text = $"Purchase ({IAPHelper.UnlimitedConversion.LocalizedPrice})";
        }


        async void Cancel_OnClicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }

        async void Purchase_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Users who are already unlocked go straight to conversion without contacting the
                // store.
                if (Settings.IsUnlimited)
                {
                    await StartConvertFile();
                    return;
                }

                var connected = await CrossInAppBilling.Current.ConnectAsync();
                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    await this.DisplayAlert("Connectivity Error", "Unable to connect to the internet.", "OK");
                    return;
                }
                // A null result is handled below as a failed purchase, and errors thrown by the
                // store go to the catch block.
                var purchase = await CrossInAppBilling.Current.PurchaseAsync(IAPConstants.UnlimitedConversion, ItemType.InAppPurchase, "payload", new IAPVerify());

                //possibility that a null came through.
                if (purchase == null)
                {
                    await this.DisplayAlert("Error", "Failed to make the purchase", "OK");
                    return;
                }

                // The flag is set before broadcasting, so it is already true when the Purchased
                // message goes out.
                Settings.IsUnlimited = true;

                await StartConvertFile();

                // Purchased items are reloaded only after the popup has been closed.
                await IAPHelper.LoadPurchased();
            }

            //exception handling while making the purchase
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }

            //always, always, always need to disconnect the connection, which is manages under-the-hood
            finally
            {
                //disconnect from the connection
                try
                {
                    // This runs on every exit, including the early returns. Failures here are
                    // swallowed so they cannot replace the result already shown.
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch
                {
                }
            }
        }

        async Task StartConvertFile()
        {
            // Broadcasts first, then closes the popup this page sits in.
            MessagingService.Current.SendMessage(Constants.MessageKeys.Purchased);
            await PopupNavigation.PopAsync();
        }
    }
}
