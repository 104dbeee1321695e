using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Micro.Galvevia.Droid.Renderers.Views;
using Micro.Galvevia.Renderers.Views;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(IconView), typeof(IconViewRenderer))]
namespace Micro.Galvevia.Droid.Renderers.Views
{
    /// <summary>
    /// Shows the drawable resource named by Source, tinted with the Foreground color.
    /// </summary>
    public class IconViewRenderer : ViewRenderer<IconView, ImageView>
    {
        private bool _isDisposed;

        public IconViewRenderer()
        {
            AutoPackage = false;
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call stops here instead of reaching base.Dispose again. The same
            // flag makes UpdateBitmap do nothing after disposal.
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<IconView> e)
        {
            base.OnElementChanged(e);

            // The ImageView is created only when there was no previous element; a swapped element
            // reuses the existing control.
            if (e.OldElement == null)
            {
                SetNativeControl(new ImageView(Context));
            }

            UpdateBitmap(e.OldElement);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == IconView.SourceProperty.PropertyName)
            {
                UpdateBitmap();
            }
            else if (e.PropertyName == IconView.ForegroundProperty.PropertyName)
            {
                UpdateBitmap();
            }
        }

        private void UpdateBitmap(IconView previous = null)
        {
            if (_isDisposed)
            {
                return;
            }

            // Get Android drawable resource for IOS image string using ResourceManager helper class from Forms frame work
            // Important: Do not try to use Android project Resource class to find the id. For one this is not cross platform compatible, and also that class is internal only so the call will fail only at runtime
            // With no Source, or no drawable of that name, the view shows nothing.
            Drawable drawable = ResourceManager.GetDrawable(Resources, Element.Source)?.Mutate();
            if (drawable != null)
            {
                // Mutate above gives this drawable its own state, so the filter and alpha apply only
                // to this view. The filter multiplies by the color and then adds it, clamped. A red
                // foreground (255,0,0) turns every visible pixel pure red.
                drawable.SetColorFilter(new LightingColorFilter(Element.Foreground.ToAndroid(), Element.Foreground.ToAndroid()));
                // LightingColorFilter leaves alpha alone, so the foreground's alpha (0-255) is applied
                // separately.
                drawable.Alpha = Element.Foreground.ToAndroid().A;
            }

            // Assign the resource to the Droid native ImageView control to do the rendering behind the scenes
            Control.SetImageDrawable(drawable);

            ((IVisualElementController)Element).NativeSizeChanged();
        }
    }
}
