/*
 * Gives each ButtonEx on Android a ButtonDrawable background, handing the drawable the Forms
 * element so it can draw from the element's values.
 */
using Android.Graphics.Drawables;
using Micro.Galvevia.Droid.Renderers.Button;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Micro.Galvevia.Renderers.Button.ButtonEx), typeof(ButtonExRenderer))]
namespace Micro.Galvevia.Droid.Renderers.Button
{
    public class ButtonExRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            Android.Widget.Button button = Control;

            if (button == null)
            {
                return;
            }

            // This runs on every element change once the native button exists; an element that is
            // not a ButtonEx leaves the drawable's Button null.
            button.SetBackground(new ButtonDrawable()
            {
                Button = Element as Micro.Galvevia.Renderers.Button.ButtonEx
            });
        }
    }
}
