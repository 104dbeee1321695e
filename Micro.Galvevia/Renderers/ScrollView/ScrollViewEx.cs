using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.ScrollView
{
    /// <summary>
    /// ScrollView with two scrollbar flags, both true by default and bound two-way, so scrollbars
    /// show unless a page turns them off.
    /// </summary>
    public class ScrollViewEx : Xamarin.Forms.ScrollView
    {
        /// <summary>
        /// Determines if vertical scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty VerticalScrollBarEnabledProperty =
            BindableProperty.Create("VerticalScrollBarEnabled", typeof(bool), typeof(ScrollViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Determines if horizontal scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty HorizontalScrollBarEnabledProperty =
            BindableProperty.Create("HorizontalScrollBarEnabled", typeof(bool), typeof(ScrollViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the VerticalScrollBarEnabled
        /// </summary>
        public bool VerticalScrollBarEnabled
        {
            // The cast holds because the property is registered as bool.
            get { return (bool)GetValue(VerticalScrollBarEnabledProperty); }
            set { SetValue(VerticalScrollBarEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the HorizontalScrollBarEnabled
        /// </summary>
        public bool HorizontalScrollBarEnabled
        {
            get { return (bool)GetValue(HorizontalScrollBarEnabledProperty); }
            set { SetValue(HorizontalScrollBarEnabledProperty, value); }
        }

    }
}
