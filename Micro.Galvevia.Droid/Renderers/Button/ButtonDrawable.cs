using Android.Graphics.Drawables;
using Micro.Galvevia.Renderers.Button;
using Xamarin.Forms.Platform.Android;

namespace Micro.Galvevia.Droid.Renderers.Button
{
    /// <summary>
    /// The flat background of a ButtonEx: its background colour, its border colour and width, and
    /// its corner radius.
    /// </summary>
    public class ButtonDrawable : GradientDrawable
    {
        private ButtonEx _button;

        public ButtonEx Button
        {
            get { return _button; }
            set
            {
                _button = value;
                SetColor(value.BackgroundColor.ToAndroid());
                SetStroke((int)value.BorderWidth, value.BorderColor.ToAndroid());
                SetCornerRadius(value.CornerRadius);
            }
        }
    }
}
