/*
 * Checks the Android renderers of the app's custom controls without starting the app. Each test
 * creates a renderer, hands it an element through SetElement, and reads the native view it
 * produced. Several tests then change the element's properties and check the native view follows.
 * The constructor initialises Forms with a new activity so the renderers and Forms.Context have an
 * Android context.
 */
using System;
using Android.Gms.Ads;
using Android.Graphics.Drawables;
using Android.Widget;
using com.refractored.monodroidtoolkit;
using Micro.Galvevia.Droid.Renderers.Admob;
using Micro.Galvevia.Droid.Renderers.Button;
using Micro.Galvevia.Droid.Renderers.TableView;
using Micro.Galvevia.Droid.Renderers.Views;
using Micro.Galvevia.Renderers.Admob;
using Micro.Galvevia.Renderers.Button;
using Micro.Galvevia.Renderers.TableView;
using Micro.Galvevia.Renderers.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class RendererTests : AppTest
    {
        public RendererTests()
        {
            // Forms must be initialised before any renderer is created. It also provides the
            // Forms.Context used for the ad height.
            Forms.Init(new Droid.MainActivity(), null);
        }

        [Fact]
        public void TableViewExColoursTextCellRowsOnly()
        {
            // In the adapter, position 0 is the section header, 1 the ViewCell and 2 the Open
            // TextCell.
            var section = new TableSection("Options") { new ViewCell { View = new Label() }, new TextCell { Text = "Open" } };
            var renderer = new TableViewExRenderer();
            renderer.SetElement(new TableViewEx { Root = new TableRoot { section }, SectionTextColor = Color.White, SectionBackgroundColor = Color.Blue, DividerColor = Color.Gray });
            var adapter = renderer.Control.Adapter;

            foreach (var position in new[] { 0, 2 })
            {
                // Each row is a layout whose child 0 holds the cell and whose child 1 is the
                // divider. The cell's text sits at child 0 of the cell's child 1.
                var row = (LinearLayout)adapter.GetView(position, null, null);
                var cell = (LinearLayout)row.GetChildAt(0);
                var text = (TextView)((LinearLayout)cell.GetChildAt(1)).GetChildAt(0);
                Assert.Equal((int)Color.Blue.ToAndroid(), (int)((ColorDrawable)cell.Background).Color);
                Assert.Equal((int)Color.White.ToAndroid(), (int)text.TextColor);
                Assert.Equal(Android.Graphics.TypefaceStyle.Bold, text.TypefaceStyle);
                Assert.Equal((int)Color.Gray.ToAndroid(), (int)((ColorDrawable)row.GetChildAt(1).Background).Color);
            }
            // The ViewCell row gets no section background.
            Assert.Null(((LinearLayout)((LinearLayout)adapter.GetView(1, null, null)).GetChildAt(0)).Background);
            // The list's own divider has zero height. The divider is the view drawn inside each
            // row instead.
            Assert.Equal(0, renderer.Control.DividerHeight);
        }

        [Fact]
        public void IconViewIsTintedWithItsForeground()
        {
            var icon = new IconView { Source = "pdf", Foreground = Color.Red };
            var renderer = new IconViewRenderer();
            renderer.SetElement(icon);
            // Changed after SetElement, which shows the renderer follows later Foreground changes.
            icon.Foreground = Color.FromRgba(0, 0, 255, 128);

            var drawable = renderer.Control.Drawable;
            // The tint uses the colour for both multiply and add. The drawable's alpha comes from
            // the colour's alpha of 128.
            var filter = (Android.Graphics.LightingColorFilter)drawable.ColorFilter;
            Assert.Equal((int)icon.Foreground.ToAndroid(), filter.ColorMultiply);
            Assert.Equal((int)icon.Foreground.ToAndroid(), filter.ColorAdd);
            Assert.Equal(128, drawable.Alpha);
        }

        [Fact]
        public void IconViewShowsNothingUntilItHasADrawableOfThatName()
        {
            var icon = new IconView();
            var renderer = new IconViewRenderer();
            renderer.SetElement(icon);
            Assert.Null(renderer.Control.Drawable);

            icon.Source = "pdf";
            // A drawable appears only once Source names one that exists.
            Assert.NotNull(renderer.Control.Drawable);
        }

        [Fact]
        public void CircularProgressForwardsEachProperty()
        {
            var progress = new CircularProgress { Max = 50, Progress = 5 };
            var renderer = new CircularProgressRenderer();
            renderer.SetElement(progress);
            Assert.Equal((50, 5), (renderer.Control.Max, renderer.Control.Progress));

            progress.Max = 80;
            progress.Progress = 40;
            progress.Indeterminate = true;
            progress.ProgressColor = Color.Red;
            progress.ProgressBackgroundColor = Color.Gray;
            progress.IndeterminateSpeed = 7;

            HoloCircularProgressBar bar = renderer.Control;
            // IndeterminateSpeed is forwarded to the bar's IndeterminateInterval.
            Assert.Equal((80, 40, true, 7), (bar.Max, bar.Progress, bar.Indeterminate, bar.IndeterminateInterval));
            Assert.Equal(((int)Color.Red.ToAndroid(), (int)Color.Gray.ToAndroid()), ((int)bar.ProgressColor, (int)bar.ProgressBackgroundColor));
        }

        [Fact]
        public void AdMobViewGetsTheMappedSizeAndItsLoadedSize()
        {
            // Covers every AdSizeEx value. Each one is named like a static field of AdSize.
            foreach (AdSizeEx size in Enum.GetValues(typeof(AdSizeEx)))
            {
                var view = new AdMobView { AdSize = size, AdUnitId = "unit" };
                var renderer = new AdMobRenderer();
                renderer.SetElement(view);

                // Looks up the AdSize field with the enum value's name. Assert.Same requires the
                // renderer to use that exact instance.
                var adSize = (AdSize)typeof(AdSize).GetField(size.ToString()).GetValue(null);
                Assert.Same(adSize, renderer.Control.AdSize);
                Assert.Equal("unit", renderer.Control.AdUnitId);
                // The requested height is half the ad's pixel height in this context. For example,
                // 100 pixels gives 50.
                Assert.Equal(adSize.GetHeightInPixels(Forms.Context) / 2.0, view.HeightRequest);
            }
        }

        [Fact]
        public void InterstitialShowsWhenLoadedAndLoadsOtherwise()
        {
            var interstitial = new AdmobInterstitial { AdUnitId = "unit" };

            // The first Show has no ad loaded yet, so it only loads one. The second shows and
            // closes that ad, then loads the next.
            interstitial.Show();
            Assert.Equal("ad: interstitial unit loaded", Output.Trim());

            interstitial.Show();
            Assert.EndsWith("shown and closed\nad: interstitial unit loaded", Output.Trim());
        }

        [Fact]
        public void ButtonExGetsAFlatBackground()
        {
            var renderer = new ButtonExRenderer();
            renderer.SetElement(new ButtonEx { BackgroundColor = Color.White, BorderColor = Color.Red, BorderWidth = 2, CornerRadius = 4 });

            var background = (ButtonDrawable)renderer.Control.Background;
            // The flat background takes the element's colour, border width, border colour and
            // corner radius.
            Assert.Equal(((int)Color.White.ToAndroid(), 2, (int)Color.Red.ToAndroid(), 4f), ((int)background.Color, background.StrokeWidth, (int)background.StrokeColor, background.CornerRadius));
        }
    }
}
