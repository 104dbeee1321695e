/*
 * Restyles the TextCell rows of a TableViewEx on Android, coloring the row background, text and
 * divider from the element's properties and making the text bold; other cells pass through
 * unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Micro.Galvevia.Renderers.TableView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Micro.Galvevia.Droid.Renderers.TableView
{
    public class TableViewExModelRenderer : TableViewModelRenderer
    {
        private readonly TableViewEx _tableViewEx;

        public TableViewExModelRenderer(Context context, Android.Widget.ListView listView, Xamarin.Forms.TableView view) : base(context, listView, view)
        {
            _tableViewEx = view as TableViewEx;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            try
            {
                var viewGroup = base.GetView(position, convertView, parent);

                // This is an exact type match, so subclasses of TextCell are returned as the base
                // built them.
                if (GetCellForPosition(position).GetType() != typeof(TextCell))
                {
                    return viewGroup;
                }

                // Relies on the base row layout: child 0 is the content layout, whose child 1
                // holds the TextView, and child 1 of the row is the divider view.
                var rowLayout = (LinearLayout)viewGroup;
                var contentLayout = (LinearLayout)rowLayout.GetChildAt(0);
                // When the table is not a TableViewEx the field is null, and each color falls back
                // to white.
                contentLayout.SetBackgroundColor(_tableViewEx?.SectionBackgroundColor.ToAndroid() ?? Xamarin.Forms.Color.White.ToAndroid());

                var textView = (TextView)((LinearLayout)contentLayout.GetChildAt(1)).GetChildAt(0);
                textView.SetTextColor(_tableViewEx?.SectionTextColor.ToAndroid() ?? Xamarin.Forms.Color.White.ToAndroid());
                textView.SetTypeface(Typeface.Default, TypefaceStyle.Bold);

                rowLayout.GetChildAt(1).SetBackgroundColor(_tableViewEx?.DividerColor.ToAndroid() ?? Xamarin.Forms.Color.White.ToAndroid());

                return viewGroup;
            }
            catch (System.Exception e)
            {
                // Any exception while building or restyling the row makes this return null instead
                // of a view.
                return null;
            }
        }
    }
}
