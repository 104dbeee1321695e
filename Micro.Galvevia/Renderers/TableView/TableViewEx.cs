using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.TableView
{
    /// <summary>
    /// Custom Renderer for Xamarin.Forms.TableView
    /// </summary>
    public class TableViewEx : Xamarin.Forms.TableView
    {
        /// <summary>
        /// Identifies the SectionTextColor bindable property. 
        /// </summary>
        public static readonly BindableProperty SectionTextColorProperty =
            BindableProperty.Create("SectionTextColor", typeof(Color), typeof(TableViewEx), Color.Black, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the SectionBackgroundColor bindable property. 
        /// </summary>
        public static readonly BindableProperty SectionBackgroundColorProperty =
            BindableProperty.Create("SectionBackgroundColor", typeof(Color), typeof(TableViewEx), Color.Black, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the DividerColor bindable property.
        /// </summary>
        public static readonly BindableProperty DividerColorProperty =
            BindableProperty.Create("DividerColor", typeof(Color), typeof(TableViewEx), Color.Black, BindingMode.TwoWay);

        /// <summary>
        /// Determines if vertical scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty VerticalScrollBarEnabledProperty =
            BindableProperty.Create("VerticalScrollBarEnabled", typeof(bool), typeof(TableViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Determines if horizontal scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty HorizontalScrollBarEnabledProperty =
            BindableProperty.Create("HorizontalScrollBarEnabled", typeof(bool), typeof(TableViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the SectionTextColor
        /// </summary>
        public Color SectionTextColor
        {
            // The cast holds because the property is registered as Color; text, background and
            // divider all default to black, so setting only one leaves the other two black.
            get { return (Color)GetValue(SectionTextColorProperty); }
            // The property binds two-way, so a value written here also flows back to a bound
            // source.
            set { SetValue(SectionTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the SectionBackgroundColor
        /// </summary>
        public Color SectionBackgroundColor
        {
            get { return (Color)GetValue(SectionBackgroundColorProperty); }
            set { SetValue(SectionBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DividerColor
        /// </summary>
        public Color DividerColor
        {
            get { return (Color)GetValue(DividerColorProperty); }
            set { SetValue(DividerColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the VerticalScrollBarEnabled
        /// </summary>
        public bool VerticalScrollBarEnabled
        {
            // Both scrollbar flags default to true, so scrollbars stay visible unless a page sets
            // them to false.
            get { return (bool)GetValue(VerticalScrollBarEnabledProperty); }
            set { SetValue(VerticalScrollBarEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the HorizontalScrollBarEnabled
        /// </summary>
        public bool HorizontalScrollBarEnabled
        {
            // Registered as bool, like the vertical flag; the two are independent and can be
            // switched separately.
            get { return (bool)GetValue(HorizontalScrollBarEnabledProperty); }
            set { SetValue(HorizontalScrollBarEnabledProperty, value); }
        }
    }
}
