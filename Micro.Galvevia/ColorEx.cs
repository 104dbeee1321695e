/*
 * Keeps the theme's two colors as hex strings and parses them into Xamarin.Forms colors on each
 * read.
 */
using Xamarin.Forms;

namespace Micro.Galvevia
{
    public class ColorEx
    {
        public static string PrimaryHex = "#03A9F4";
        public static string PrimaryDarkHex = "#0288D1";

        /// <summary>
        /// Parsed again on every get, so a new PrimaryHex takes effect on the next read.
        /// </summary>
        public static Color Primary =>
            Color.FromHex(PrimaryHex);

        public static Color PrimaryDark =>
            Color.FromHex(PrimaryDarkHex);
    }
}
