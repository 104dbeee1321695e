namespace Micro.Galvevia.Renderers.Admob
{
    /// <summary>
    /// Implemented per platform; shared code drives interstitial ads only through these members.
    /// </summary>
    public interface IAdmobInterstitial
    {
        /// <summary>
        /// Adunit Id
        /// </summary>
        string AdUnitId { get; set; }

        /// <summary>
        /// Load Ad Interstitial
        /// </summary>
        void Load();

        /// <summary>
        /// Show Ad Interstitial
        /// </summary>
        void Show();
    }
}
