/*
 * Declares the bindable properties of a round progress view for a platform renderer to draw. It
 * holds no logic of its own: each CLR property only reads or writes its BindableProperty, so
 * bindings, styles and PropertyChanged all go through those fields.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.Views
{
    /// <summary>
    /// A round progress bar; Progress counts up to Max unless Indeterminate.
    /// </summary>
    public class CircularProgress : View
    {
        /// <summary>
        /// The name given here is what PropertyChanged reports, so it must match the property's
        /// name for any code that compares e.PropertyName. Max defaults to 100, so by default a
        /// Progress of 40 is 40 of 100.
        /// </summary>
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create("Max", typeof(int), typeof(CircularProgress), 100);

        /// <summary>
        /// Nothing here keeps Progress within 0 to Max: a value of 150 with Max 100 is stored as
        /// given. A new view starts at 0.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create("Progress", typeof(int), typeof(CircularProgress), 0);

        public static readonly BindableProperty IndeterminateProperty =
            BindableProperty.Create("Indeterminate", typeof(bool), typeof(CircularProgress), false);

        /// <summary>
        /// Both colours default to Color.Default, the Xamarin.Forms value for no colour chosen.
        /// </summary>
        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create("ProgressColor", typeof(Color), typeof(CircularProgress), Color.Default);

        public static readonly BindableProperty ProgressBackgroundColorProperty =
            BindableProperty.Create("ProgressBackgroundColor", typeof(Color), typeof(CircularProgress), Color.Default);

        public static readonly BindableProperty IndeterminateSpeedProperty =
            BindableProperty.Create("IndeterminateSpeed", typeof(int), typeof(CircularProgress), 100);

        public int Max
        {
            get { return (int)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public int Progress
        {
            get { return (int)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public bool Indeterminate
        {
            get { return (bool)GetValue(IndeterminateProperty); }
            set { SetValue(IndeterminateProperty, value); }
        }

        public Color ProgressColor
        {
            get { return (Color)GetValue(ProgressColorProperty); }
            set { SetValue(ProgressColorProperty, value); }
        }

        public Color ProgressBackgroundColor
        {
            get { return (Color)GetValue(ProgressBackgroundColorProperty); }
            set { SetValue(ProgressBackgroundColorProperty, value); }
        }

        public int IndeterminateSpeed
        {
            get { return (int)GetValue(IndeterminateSpeedProperty); }
            set { SetValue(IndeterminateSpeedProperty, value); }
        }
    }
}
