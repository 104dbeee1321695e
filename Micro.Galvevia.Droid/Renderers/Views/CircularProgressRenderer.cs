/*
 * Shows CircularProgress on Android as a HoloCircularProgressBar. The native bar is built once,
 * when the renderer first gets an element, from a full copy of the element's values. After that,
 * each changed bindable property is pushed by name to the matching native property. Colors are
 * converted with ToAndroid, while the stroke width and marker are fixed rather than taken from the
 * element.
 */
using Android.Content;
using com.refractored.monodroidtoolkit;
using Micro.Galvevia.Droid.Renderers.Views;
using Micro.Galvevia.Renderers.Views;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CircularProgress), typeof(CircularProgressRenderer))]
namespace Micro.Galvevia.Droid.Renderers.Views
{
    public class CircularProgressRenderer : ViewRenderer<CircularProgress, HoloCircularProgressBar>
    {
        public CircularProgressRenderer()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<CircularProgress> e)
        {
            base.OnElementChanged(e);

            // Builds the bar only on the first attach; when OldElement is set, the existing bar is
            // kept and nothing is copied from the new element here.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            // IndeterminateSpeed feeds IndeterminateInterval unchanged; stroke width 3 and a
            // hidden marker are fixed for every instance.
            HoloCircularProgressBar hCircularProgressBar = new HoloCircularProgressBar(Forms.Context)
                                                          {
                                                              Max = Element.Max,
                                                              Progress = Element.Progress,
                                                              Indeterminate = Element.Indeterminate,
                                                              ProgressColor = Element.ProgressColor.ToAndroid(),
                                                              ProgressBackgroundColor = Element.ProgressBackgroundColor.ToAndroid(),
                                                              IndeterminateInterval = Element.IndeterminateSpeed,
                                                              CircleStrokeWidth = 3,
                                                              IsMarkerEnabled = false
                                                          };

            SetNativeControl(hCircularProgressBar);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

			// Property changes that arrive with no native bar yet, or with no element, are
			// ignored.
			if (Control == null || Element == null)
			{
				return;
			}

            // Each branch handles one property name and returns, since an event names a single
            // property; names not listed here, such as layout properties, change nothing.
            if (e.PropertyName == CircularProgress.MaxProperty.PropertyName)
            {
                Control.Max = Element.Max;
                return;
            }

            if (e.PropertyName == CircularProgress.ProgressProperty.PropertyName)
            {
                Control.Progress = Element.Progress;
                return;
            }

            if (e.PropertyName == CircularProgress.IndeterminateProperty.PropertyName)
            {
                Control.Indeterminate = Element.Indeterminate;
                return;
            }

            if (e.PropertyName == CircularProgress.ProgressBackgroundColorProperty.PropertyName)
            {
                Control.ProgressBackgroundColor = Element.ProgressBackgroundColor.ToAndroid();
                return;
            }

            if (e.PropertyName == CircularProgress.ProgressColorProperty.PropertyName)
            {
                Control.ProgressColor = Element.ProgressColor.ToAndroid();
                return;
            }

            if (e.PropertyName == CircularProgress.IndeterminateSpeedProperty.PropertyName)
            {
                Control.IndeterminateInterval = Element.IndeterminateSpeed;
                return;
            }
        }
    }
}
