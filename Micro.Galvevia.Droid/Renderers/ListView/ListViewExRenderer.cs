/*
 * Extends the Android list renderer for ListViewEx by copying its scroll bar flags to the native
 * list and turning a native long press into a call to the element's OnLongClicked. The handler is
 * kept in a field so it can be detached when the element changes.
 */
using Android.Widget;
using Micro.Galvevia.Droid.Renderers.ListView;
using Micro.Galvevia.Renderers.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ListViewEx), typeof(ListViewExRenderer))]
namespace Micro.Galvevia.Droid.Renderers.ListView
{
    public class ListViewExRenderer : ListViewRenderer
    {
        private System.EventHandler<AdapterView.ItemLongClickEventArgs> _itemLongClick;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            try
            {
                base.OnElementChanged(e);

                // A reused renderer drops the handler of its previous element.
                Control.ItemLongClick -= _itemLongClick;

                // Elements that are not ListViewEx keep the base behavior and get no long-press
                // handler.
                var listView = e.NewElement as ListViewEx;
                if (listView == null) return;

                Control.VerticalScrollBarEnabled = listView.VerticalScrollBarEnabled;
                Control.HorizontalScrollBarEnabled = listView.HorizontalScrollBarEnabled;
                Control.ItemLongClick += _itemLongClick = (s, args) =>
                {
                    // Marks the pressed row checked, then hands OnLongClicked the value of the row
                    // object's Instance property, read by reflection.
                    Control.SetItemChecked(args.Position, true);
                    var item = Control.GetItemAtPosition(args.Position);
                    listView.OnLongClicked(item.GetType().GetProperty("Instance").GetValue(item));
                };
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
    }
}
