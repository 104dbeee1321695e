/*
 * A ListView that always recycles cells, with two bindable scrollbar switches and a long-press
 * event. Both scrollbar flags default to true. Other code calls OnLongClicked to report a long
 * press on an item, and that item is then raised through ItemLongClicked.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.ListView
{
    public class ListViewEx : Xamarin.Forms.ListView
    {

        public event ListViewLongClicked ItemLongClicked;

        /// <summary>
        /// Determines if vertical scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty VerticalScrollBarEnabledProperty =
            BindableProperty.Create("VerticalScrollBarEnabled", typeof(bool), typeof(ListViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Determines if horizontal scrollbar is enabled
        /// </summary>
        public static readonly BindableProperty HorizontalScrollBarEnabledProperty =
            BindableProperty.Create("HorizontalScrollBarEnabled", typeof(bool), typeof(ListViewEx), true, BindingMode.TwoWay);

        /// <summary>
        /// Caching is fixed to RecycleElement, so cells are reused and rebound as items scroll.
        /// Cell content must therefore follow its binding context.
        /// </summary>
        public ListViewEx() : base(ListViewCachingStrategy.RecycleElement)
        {

        }

        /// <summary>
        /// Gets or sets the VerticalScrollBarEnabled
        /// </summary>
        public bool VerticalScrollBarEnabled
        {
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

        /// <summary>
        /// Raises ItemLongClicked with the pressed item, and does nothing when there are no
        /// subscribers.
        /// </summary>
        public void OnLongClicked(object item)
        {
            ItemLongClicked?.Invoke(this, item);
        }

    }
}
