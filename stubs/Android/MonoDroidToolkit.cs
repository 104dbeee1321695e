// Stand-in for MonoDroidToolkit's HoloCircularProgressBar (not served by any registry here): a plain
// view that keeps the values it is given.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace com.refractored.monodroidtoolkit
{
    public class HoloCircularProgressBar : View
    {
        public HoloCircularProgressBar(Context context) : base(context)
        {
        }

        public int Max { get; set; }

        public int Progress { get; set; }

        public bool Indeterminate { get; set; }

        public Color ProgressColor { get; set; }

        public Color ProgressBackgroundColor { get; set; }

        public int IndeterminateInterval { get; set; }

        public float CircleStrokeWidth { get; set; }

        public bool IsMarkerEnabled { get; set; }
    }
}
