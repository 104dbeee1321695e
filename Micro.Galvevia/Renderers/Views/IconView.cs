/*
 * Declares the bindable properties of an icon view for a platform renderer. There is no drawing
 * here: each CLR property reads or writes its BindableProperty, whose name is what PropertyChanged
 * reports.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.Views
{
    /// <summary>
    /// Shows the drawable named by Source, tinted with Foreground; Tag carries a value for tap
    /// handlers.
    /// </summary>
    public class IconView : View
    {
        /// <summary>
        /// Null until set, so a new IconView names no drawable; Tag below likewise starts null.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create("Source", typeof(string), typeof(IconView), null);

        /// <summary>
        /// Defaults to Color.Default, the Xamarin.Forms value for no colour chosen.
        /// </summary>
        public static readonly BindableProperty ForegroundProperty =
            BindableProperty.Create("Foreground", typeof(Color), typeof(IconView), Color.Default);

        public static readonly BindableProperty TagProperty =
            BindableProperty.Create("Tag", typeof(string), typeof(IconView), null);

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Color Foreground
        {
            get { return (Color)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public string Tag
        {
            get { return (string)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }
    }
}
