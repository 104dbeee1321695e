using System;
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.Admob
{
    /// <summary>
    /// View that displays an AdMob banner
    /// </summary>
    public class AdMobView : ContentView
    {
        /// <summary>
        /// Identifies the AdUnitId bindable property.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create("AdUnitId", typeof(string), typeof(AdMobView), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the AdSize bindable property. This is the type of Ad banner to display.
        /// </summary>
        public static readonly BindableProperty AdSizeProperty =
            BindableProperty.Create("AdSize", typeof(AdSizeEx), typeof(AdMobView), AdSizeEx.Banner, BindingMode.TwoWay);

        /// <summary>
        /// Event that is called when the Ad Banner is loaded. Subscribe to this event if you need to do something after the ad is loaded,
        /// such as starting a service to load data.
        /// </summary>
        public event AdMobViewLoaded AdMobViewLoaded;

        /// <summary>
        /// Gets or sets the AdUnitId
        /// </summary>
        public string AdUnitId
        {
            // Null until it is set or bound.
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Ad Size
        /// </summary>
        public AdSizeEx AdSize
        {
            // Defaults to AdSizeEx.Banner when no size is given.
            get { return (AdSizeEx)GetValue(AdSizeProperty); }
            set { SetValue(AdSizeProperty, value); }
        }

        /// <summary>
        /// Called when the Ad Banner is loaded. Raises the AdLoaded event
        /// </summary>
        /// <param name="width">Banner width</param>
        /// <param name="heigh">Banner height</param>
        public void OnAdMobViewLoaded(float width, float heigh)
        {
            // The view is sized to the loaded banner before the event is raised, so handlers
            // already see the new requested size.
            this.WidthRequest = width;
            this.HeightRequest = heigh;
            // Raised only when a handler is attached; the args carry the same width and height
            // just applied.
            AdMobViewLoaded?.Invoke(this, new AdMobViewLoadedEventArgs(width, heigh));
        }

    }

    /// <summary>
    /// Ad Banner loaded event arguments
    /// </summary>
    public class AdMobViewLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// Banner width
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Banner height
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Creates an instance of the event args from the Banner width and height
        /// </summary>
        /// <param name="width">Ad Banner width</param>
        /// <param name="height">Ad Banner height</param>
        public AdMobViewLoadedEventArgs(float width, float height)
        {
            // Values are stored as given; no check is made for zero or negative sizes.
            Width = width;
            Height = height;
        }
    }
}
