/*
 * A cell from XAML, shown by PurchaseDataTemplateSelector for unlocked conversions.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.ListView.Cells
{
    public partial class PurchasedView : ViewCell
    {
        public PurchasedView()
        {
            InitializeComponent();
        }
    }
}
