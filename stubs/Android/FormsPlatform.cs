// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, not usable without
// Android): Forms.Init makes Xamarin.Forms run on this machine, renderers are made for the elements
// whose types have an exported renderer and run their OnElementChanged, and the device's screen is
// played through standard input and output: alerts are printed and answered from standard input,
// popups and pushed pages print their texts, and Tap, Hold, TapIcon, Type, TapOutside and
// OnBackPressed stand for the user's touch.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Android.App.Application.Context = activity;
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;

            // Always the phone idiom here, whereas Xamarin.Forms on Android picks phone or tablet
            // from the screen size.
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"alert: {alert.Title}: {alert.Message} [{string.Join("/", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}]");
                // The user's choice is a line of standard input here: only a line equal to the
                // Accept text gives true, so any other line, or an alert with no Accept button,
                // gives false. Xamarin.Forms on Android instead shows a dialog with buttons.
                var answer = Console.ReadLine();
                alert.SetResult(alert.Accept != null && answer == alert.Accept);
            });
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>Runs the action at once on the calling thread.</summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            /// <summary>
            /// Throws here, so any Xamarin.Forms animation fails, whereas Android supplies a ticker
            /// that drives it.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException("no animations here");

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Large: return 22;
                    default: return 18;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Throws here, so anything loaded from a URI stream fails, whereas Android downloads
            /// the stream.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => Console.WriteLine($"open: {uri}");

            /// <summary>
            /// The callback runs on a thread-pool thread here, not on the main thread as it does
            /// with Xamarin.Forms on Android.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }, null, interval, interval);
            }

            public void QuitApplication() => ((Activity)Context).FinishAffinity();

            /// <summary>
            /// Always an empty size here, so nothing is measured, whereas Android measures the
            /// native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }

    public static class ResourceManager
    {
        /// <summary>The app's drawable of that name (Resources/drawable/name.png beside the program), else null.</summary>
        public static Drawable GetDrawable(this Resources resource, string name) =>
            File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", name + ".png")) ? new Drawable() : null;
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        private static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

        /// <summary>Puts the element on the screen, with the renderer exported for its type if there is one.</summary>
        internal static void CreateRenderer(Element element)
        {
            if (element is VisualElement visualElement)
            {
                visualElement.IsPlatformEnabled = true;
            }
            // Elements whose type has no exported renderer get none here, though Xamarin.Forms on
            // Android gives every visual element a default renderer.
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element);
            if (renderer != null)
            {
                element.SetValue(RendererProperty, renderer);
                renderer.SetElement((VisualElement)element);
            }
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        private Application _application;

        /// <summary>
        /// Shows the application's main page: its elements get their renderers, and it appears. Each
        /// popup or pushed page that appears prints its texts.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            _application = application;
            var page = application.MainPage;
            foreach (var element in new Element[] { page }.Concat(page.Descendants()))
            {
                Platform.CreateRenderer(element);
            }
            // The cast on the next line makes a MainPage that is not a NavigationPage throw here,
            // whereas Xamarin.Forms accepts any page.
            page.DescendantAdded += (sender, e) => Platform.CreateRenderer(e.Element);
            ((NavigationPage)page).Pushed += (sender, e) => e.Page.SendAppearing();
            application.PageAppearing += (sender, shown) =>
            {
                if (shown is PopupPage || shown.Parent is NavigationPage navigationPage && shown != navigationPage.RootPage)
                {
                    Console.WriteLine($"{(shown is PopupPage ? "popup" : "page")}: {shown.GetType().Name}: {string.Join(" | ", Texts(shown))}");
                }
            };
            page.SendAppearing();
        }

        /// <summary>
        /// The result is ignored here, whereas Xamarin.Forms falls back to Android's own back
        /// handling when no page takes the press.
        /// </summary>
        public override void OnBackPressed() => _application.MainPage.SendBackButtonPressed();

        /// <summary>The top popup, else the current page.</summary>
        private Page Screen => (Page)PopupNavigation.PopupStack.LastOrDefault() ?? ((NavigationPage)_application.MainPage).CurrentPage;

        /// <summary>The texts of the element's labels, buttons and radio buttons, and of its list and table rows in their place.</summary>
        private static IEnumerable<string> Texts(Element element) =>
            element.Descendants()
                .SelectMany(e => e is ListView || e is TableView ? Rows(new[] { e }).Select(row => row.cell).OfType<ViewCell>().SelectMany(cell => cell.View.Descendants()) : new[] { e })
                .Select(e => (e as Label)?.FormattedText?.ToString() ?? (e as Label)?.Text ?? (e as Button)?.Text ?? (e as RadioButton)?.Content as string)
                .Where(t => t != null);

        /// <summary>The rows of these lists and tables, each with its list and the tap on it.</summary>
        private static IEnumerable<(Cell cell, ListView list, int index, Action tap)> Rows(IEnumerable<Element> elements) =>
            elements.OfType<ListView>()
                .SelectMany(list => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Select((cell, index) => (cell, list, index, tap: (Action)(() => list.NotifyRowTapped(index, cell)))))
                .Concat(elements.OfType<TableView>().SelectMany(table => table.Root.SelectMany(section => section)
                    .Select(cell => (cell, (ListView)null, 0, tap: (Action)(() => ((ITableViewController)table).Model.RowSelected(cell))))));

        /// <summary>The row among these elements' lists and tables that has a label with that text.</summary>
        private static (Cell cell, ListView list, int index, Action tap) Row(IEnumerable<Element> elements, string text) =>
            Rows(elements).FirstOrDefault(r => r.cell is ViewCell viewCell && viewCell.View.Descendants().OfType<Label>().Any(label => label.Text == text));

        /// <summary>
        /// The user's tap on the toolbar item, button, radio button or list or table row (by one of its
        /// labels) with that text, on the top popup if one is open.
        /// </summary>
        public void Tap(string text)
        {
            var page = Screen;
            var elements = page.Descendants().ToList();
            var item = page.ToolbarItems.FirstOrDefault(i => i.Text == text);
            var button = elements.OfType<Button>().FirstOrDefault(b => b.Text == text);
            var radioButton = elements.OfType<RadioButton>().FirstOrDefault(b => (string)b.Content == text);
            var row = Row(elements, text);
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
            }
            else if (button != null)
            {
                button.SendClicked();
            }
            else if (radioButton != null)
            {
                radioButton.IsChecked = true;
            }
            else if (row.tap != null)
            {
                row.tap();
            }
            else
            {
                Console.WriteLine($"nothing to tap: {text}");
            }
        }

        /// <summary>The user's long press on the list row (by one of its labels), raised by the Android list.</summary>
        public void Hold(string text)
        {
            var row = Row(Screen.Descendants(), text);
            if (row.list != null && Platform.GetRenderer(row.list) is ListViewRenderer renderer)
            {
                renderer.Control.LongPressItem(row.index);
            }
            else
            {
                Console.WriteLine($"nothing to hold: {text}");
            }
        }

        /// <summary>The user's tap on the view with a tap gesture in the row (by one of its labels); a disabled view takes none.</summary>
        public void TapIcon(string text)
        {
            var view = (Row(Screen.Descendants(), text).cell as ViewCell)?.View.Descendants().OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            if (view?.IsEnabled == true)
            {
                view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
            }
            else
            {
                Console.WriteLine($"nothing to tap: {text}");
            }
        }

        /// <summary>The user's typing into the entry on the screen: its text becomes that text.</summary>
        public void Type(string text)
        {
            var entry = Screen.Descendants().OfType<Entry>().FirstOrDefault();
            if (entry != null)
            {
                entry.Text = text;
            }
            else
            {
                Console.WriteLine("nothing to type into");
            }
        }

        /// <summary>The user's tap outside the top popup: it closes unless its CloseWhenBackgroundIsClicked is false.</summary>
        public void TapOutside()
        {
            if (PopupNavigation.PopupStack.LastOrDefault()?.CloseWhenBackgroundIsClicked == true)
            {
                PopupNavigation.PopAsync();
            }
        }
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        protected bool AutoPackage { get; set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            // Only creates the native button here, whereas the Xamarin.Forms renderer also copies
            // the button's text, colours and font onto it.
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.Button(Context));
            }
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            if (Control == null)
            {
                SetNativeControl(new AListView(Context));
            }
            Control.Adapter = new ListViewAdapter(e.NewElement);
        }

        /// <summary>Gives each row's item wrapped as Android hands it on, with the item in Instance.</summary>
        private class ListViewAdapter : BaseAdapter
        {
            private readonly ListView _listView;

            public ListViewAdapter(ListView listView)
            {
                _listView = listView;
            }

            public override object GetItem(int position) => new JavaObject(_listView.ItemsSource.Cast<object>().ElementAt(position));

            /// <summary>
            /// Returns no row view here, whereas Xamarin.Forms builds each row's view from its
            /// cell.
            /// </summary>
            public override AView GetView(int position, AView convertView, AViewGroup parent) => null;
        }

        private class JavaObject
        {
            public JavaObject(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; }
        }
    }

    public class ScrollViewRenderer : AView, IVisualElementRenderer
    {
        public ScrollViewRenderer() : base(Forms.Context)
        {
        }

        public void SetElement(VisualElement element) => OnElementChanged(new VisualElementChangedEventArgs(null, element));

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public class TableViewRenderer : ViewRenderer<TableView, AListView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            if (Control == null)
            {
                SetNativeControl(new AListView(Context));
            }
            Control.Adapter = GetModelRenderer(Control, e.NewElement);
        }

        protected virtual TableViewModelRenderer GetModelRenderer(AListView listView, TableView view) => new TableViewModelRenderer(Context, listView, view);
    }

    /// <summary>
    /// The rows of a TableView: each section's title as a TextCell, then its cells. A TextCell row
    /// is laid out as Xamarin.Forms does it: the cell (an image, then the texts) and a divider.
    /// </summary>
    public class TableViewModelRenderer : BaseAdapter
    {
        private readonly Context _context;
        private readonly TableView _view;

        public TableViewModelRenderer(Context context, AListView listView, TableView view)
        {
            _context = context;
            _view = view;
        }

        public override object GetItem(int position) => GetCellForPosition(position);

        protected Cell GetCellForPosition(int position) =>
            _view.Root.SelectMany(section => new Cell[] { new TextCell { Text = section.Title } }.Concat(section)).ElementAt(position);

        public override AView GetView(int position, AView convertView, AViewGroup parent)
        {
            var cellView = new LinearLayout(_context);
            if (GetCellForPosition(position) is TextCell textCell)
            {
                var texts = new LinearLayout(_context);
                texts.AddView(new TextView(_context) { Text = textCell.Text });
                texts.AddView(new TextView(_context) { Text = textCell.Detail });
                cellView.AddView(new ImageView(_context));
                cellView.AddView(texts);
            }
            var row = new LinearLayout(_context);
            row.AddView(cellView);
            row.AddView(new AView(_context));
            return row;
        }
    }
}
