// Stand-in for Mono.Android (Android is not on these machines): plain classes with only the members
// the app calls. What the device would show (toasts, started intents) is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always 28 here, whereas on a device Build.VERSION.SdkInt gives that device's API
            /// level, as a BuildVersionCodes value rather than an int.
            /// </summary>
            public static int SdkInt => 28;
        }
    }
}

namespace Android.Content.Res
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed here at density 2 and 720 pixels wide, whereas Android reports the actual screen's
        /// values.
        /// </summary>
        public float Density => 2;

        public int WidthPixels => 720;
    }

    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string text) => new Uri(text);

        public override string ToString() => _text;
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        /// <summary>
        /// Only these eleven extensions are known here. Android's own map covers many more, so an
        /// extension such as mp4 gives a type on a device but null here.
        /// </summary>
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["png"] = "image/png", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg",
            ["tif"] = "image/tiff", ["tiff"] = "image/tiff", ["bmp"] = "image/bmp", ["gif"] = "image/gif",
            ["txt"] = "text/plain", ["htm"] = "text/html", ["html"] = "text/html"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => Types.TryGetValue(extension, out var type) ? type : null;
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";

        private readonly List<string> _extras = new List<string>();
        private Android.Net.Uri _data;
        private string _type;

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser._extras.Add($"{title}: {target}");
            return chooser;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            _data = data;
            _type = type;
            return this;
        }

        public Intent SetType(string type)
        {
            _type = type;
            return this;
        }

        public Intent PutExtra(string name, Android.Net.Uri value)
        {
            _extras.Add($"{name}={value}");
            return this;
        }

        public override string ToString() => string.Join(" ", new object[] { Action, _type, _data }.Concat(_extras).Where(part => part != null));
    }

    public class Context
    {
        public Resources Resources { get; } = new Resources();

        /// <summary>The package named in the app's AndroidManifest.xml.</summary>
        public string PackageName => (string)XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute("package");

        /// <summary>
        /// Only prints the intent here. Android starts a matching activity, and throws
        /// ActivityNotFoundException when none can handle the intent.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Console.WriteLine($"intent: {intent}");
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }

        /// <summary>Android creating the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Does nothing here, whereas Android's default back handling finishes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
        }

        /// <summary>
        /// Only marks the activity and prints here, whereas Android finishes this activity and
        /// those below it in the task.
        /// </summary>
        public void FinishAffinity()
        {
            IsFinishing = true;
            Console.WriteLine("activity: finished");
        }
    }

    public static class Application
    {
        public static Context Context { get; internal set; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static implicit operator int(Color color) => (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
    }

    public class ColorFilter
    {
    }

    public class LightingColorFilter : ColorFilter
    {
        public LightingColorFilter(int mul, int add)
        {
            ColorMultiply = mul;
            ColorAdd = add;
        }

        public int ColorMultiply { get; }

        public int ColorAdd { get; }
    }

    public enum TypefaceStyle
    {
        Normal,
        Bold
    }

    public class Typeface
    {
        public static Typeface Default { get; } = new Typeface();
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public int Alpha { get; set; } = 255;

        public ColorFilter ColorFilter { get; private set; }

        public Drawable Mutate() => this;

        public void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetColor(Color color) => Color = color;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        public Drawable Background { get; private set; }

        public void SetBackground(Drawable background) => Background = background;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child) => _children.Add(child);

        public View GetChildAt(int index) => _children[index];
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and duration are ignored here, whereas Android shows the toast for a short
        /// or long time according to the duration.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine($"toast: {_text}");
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public Color TextColor { get; private set; }

        public TypefaceStyle TypefaceStyle { get; private set; }

        public void SetTextColor(Color color) => TextColor = color;

        public void SetTypeface(Typeface typeface, TypefaceStyle style) => TypefaceStyle = style;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public abstract class BaseAdapter
    {
        public abstract object GetItem(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public BaseAdapter Adapter { get; set; }

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public object GetItemAtPosition(int position) => Adapter.GetItem(position);

        /// <summary>The user's long press on the row at position.</summary>
        public void LongPressItem(int position) => ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(position));
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public int DividerHeight { get; set; }

        /// <summary>
        /// Does nothing here, whereas Android marks the row checked when the list's choice mode
        /// allows it.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
        }
    }
}
