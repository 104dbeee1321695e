namespace Micro.Galvevia.Renderers.Views
{
    /// <summary>
    /// Floating action button size.
    /// </summary>
    public enum FloatingActionButtonSize
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal,
        /// <summary>
        /// Mini.
        /// </summary>
        Mini
    }
}
