/*
 * Copies ScrollViewEx's scroll bar flags onto the Android scroll view.
 */
using Micro.Galvevia.Droid.Renderers.ScrollView;
using Micro.Galvevia.Renderers.ScrollView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ScrollViewEx), typeof(ScrollViewExRenderer))]
namespace Micro.Galvevia.Droid.Renderers.ScrollView
{
    public class ScrollViewExRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            if (e.NewElement is ScrollViewEx)
            {
                // The renderer is itself the native scroll view, so the flags are set on it
                // directly rather than on a Control; other ScrollView types keep the defaults.
                VerticalScrollBarEnabled = ((ScrollViewEx)e.NewElement).VerticalScrollBarEnabled;
                HorizontalScrollBarEnabled = ((ScrollViewEx)e.NewElement).HorizontalScrollBarEnabled;
            }
        }
    }
}
