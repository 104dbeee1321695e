namespace Micro.Galvevia.Renderers.ListView
{
    /// Mapping delegate for LongClick Event.
    public delegate void ListViewLongClicked(object sender, object item);
}
