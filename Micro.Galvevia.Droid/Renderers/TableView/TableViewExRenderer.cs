/*
 * Gives TableViewEx on Android its scroll bar settings and hands row building to
 * TableViewExModelRenderer, which colors the dividers itself.
 */
using Android.Widget;
using Micro.Galvevia.Droid.Renderers.TableView;
using Micro.Galvevia.Renderers.TableView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TableViewEx), typeof(TableViewExRenderer))]
namespace Micro.Galvevia.Droid.Renderers.TableView
{
    public class TableViewExRenderer : TableViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TableView> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                return;
            }

            Control.VerticalScrollBarEnabled = ((TableViewEx)e.NewElement).VerticalScrollBarEnabled;
            Control.HorizontalScrollBarEnabled = ((TableViewEx)e.NewElement).HorizontalScrollBarEnabled;
            // Zero height hides the list's own dividers; the model renderer colors each row's
            // divider view instead.
            Control.DividerHeight = 0;
        }

        protected override TableViewModelRenderer GetModelRenderer(Android.Widget.ListView listView, Xamarin.Forms.TableView view)
        {
            // The base renderer asks for its model renderer here, so each TableViewEx gets the
            // custom row styling.
            return new TableViewExModelRenderer(Context, listView, view);
        }
    }
}
