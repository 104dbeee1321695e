using Xamarin.Forms;

namespace Micro.Galvevia.Pages
{
    public partial class PurchasePage : ContentPage
    {
        public PurchasePage()
        {
            InitializeComponent();
        }
    }
}
