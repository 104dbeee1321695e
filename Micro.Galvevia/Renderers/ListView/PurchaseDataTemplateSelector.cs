/*
 * Picks a list cell for each ConversionModel. Unlocked items get PurchasedView, and every other
 * status gets AvailableView.
 */
using Micro.Galvevia.Models;
using Micro.Galvevia.Renderers.ListView.Cells;
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.ListView
{
    public class PurchaseDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate purchasedView;
        private readonly DataTemplate availableView;

        /// <summary>
        /// Both templates are created once and returned on every call, instead of being built per
        /// item.
        /// </summary>
        public PurchaseDataTemplateSelector()
        {
            // Retain instances!
            this.purchasedView = new DataTemplate(typeof(PurchasedView));
            this.availableView = new DataTemplate(typeof(AvailableView));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var conversion = item as ConversionModel;
            // Items that are not a ConversionModel get no template (null).
            if (conversion == null)
            {
                return null;
            }
            // Select the DataTemplate and return
            return conversion.Status == ConversionStatus.Unlocked ? purchasedView : availableView;
        }
    }
}
