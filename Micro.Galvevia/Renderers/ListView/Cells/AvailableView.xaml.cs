/*
 * A cell from XAML, shown by PurchaseDataTemplateSelector for conversions that are not unlocked.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.ListView.Cells
{
    public partial class AvailableView : ViewCell
    {
        public AvailableView()
        {
            InitializeComponent();
        }
    }
}
