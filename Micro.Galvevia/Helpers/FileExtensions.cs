/*
 * Sorts file extensions into groups such as image, Word, Excel, PowerPoint, text, HTML, archive,
 * email, PDF and XPS. Each check lower-cases its input and compares it exactly with the dotted
 * constants, so ".PNG" matches but "png" without the dot does not. IsSupportedFile combines only
 * the image, Word, Excel, PowerPoint, text, HTML and PDF groups, so archives, email and XPS are
 * not reported as supported. A null argument throws from ToLower in every check.
 */
namespace Micro.Galvevia.Helpers
{
    public class FileExtensions
    {
        /// <summary>
        /// Every constant is lower case with a leading dot. A new type needs a constant here and an
        /// entry in the right group check before any caller recognises it.
        /// </summary>
        public const string Bmp = ".bmp";
        public const string Gif = ".gif";
        public const string Giff = ".giff";
        public const string Jpeg = ".jpeg";
        public const string Jpg = ".jpg";
        public const string Png = ".png";
        public const string Tif = ".tif";
        public const string Tiff = ".tiff";
        public const string Doc = ".doc";
        public const string Docm = ".docm";
        public const string Docx = ".docx";
        public const string Ppt = ".ppt";
        public const string Pptx = ".pptx";
        public const string Rtf = ".rtf";
        public const string Txt = ".txt";
        public const string Xls = ".xls";
        public const string Xlsm = ".xlsm";
        public const string Xlsx = ".xlsx";
        public const string Xps = ".xps";
        public const string Htm = ".htm";
        public const string Html = ".html";
        public const string Mht = ".mht";
        public const string Mhtml = ".mhtml";
        public const string Rar = ".rar";
        public const string Zip = ".zip";
        public const string Sevenzip = ".7z";
        public const string Msg = ".msg";
        public const string Eml = ".eml";
        public const string PDF = ".pdf";

        /// <summary>
        /// Stops at the first group that matches. For example, ".DOCX" returns true from IsWord
        /// without the later groups being tested.
        /// </summary>
        public static bool IsSupportedFile(string extensions)
        {
            return IsImage(extensions) ||
                   IsWord(extensions) ||
                   IsExcel(extensions) ||
                   IsPowerPoint(extensions) ||
                   IsText(extensions) ||
                   IsHtml(extensions) ||
                   IsPdf(extensions);
        }

        /// <summary>
        /// Covers both spellings of GIF and of TIFF, plus JPEG, PNG and BMP. IsPng, IsJpg, IsTiff,
        /// IsBmp and IsGif each test a subset of this list.
        /// </summary>
        public static bool IsImage(string extension)
        {
            // Lower-casing uses the current culture, and the result is only compared, never
            // returned.
            extension = extension.ToLower();
            return extension == Gif ||
                   extension == Giff ||
                   extension == Jpg ||
                   extension == Jpeg ||
                   extension == Tif ||
                   extension == Tiff ||
                   extension == Png ||
                   extension == Bmp;
        }

        public static bool IsPng(string extension)
        {
            extension = extension.ToLower();
            return extension == Png;
        }

        /// <summary>
        /// Both ".jpg" and ".jpeg" count as JPEG.
        /// </summary>
        public static bool IsJpg(string extension)
        {
            extension = extension.ToLower();
            return extension == Jpg || extension == Jpeg;
        }

        public static bool IsTiff(string extension)
        {
            extension = extension.ToLower();
            return extension == Tif || extension == Tiff;
        }

        public static bool IsBmp(string extension)
        {
            extension = extension.ToLower();
            return extension == Bmp;
        }

        public static bool IsGif(string extension)
        {
            extension = extension.ToLower();
            return extension == Gif || extension == Giff;
        }

        public static bool IsWord(string extension)
        {
            extension = extension.ToLower();
            return extension == Doc || extension == Docx || extension == Docm;
        }

        public static bool IsExcel(string extension)
        {
            extension = extension.ToLower();
            return extension == Xls || extension == Xlsx || extension == Xlsm;
        }

        public static bool IsPowerPoint(string extension)
        {
            extension = extension.ToLower();
            return extension == Ppt || extension == Pptx;
        }

        /// <summary>
        /// Rich text (".rtf") is grouped with plain text.
        /// </summary>
        public static bool IsText(string extension)
        {
            extension = extension.ToLower();
            return extension == Txt || extension == Rtf;
        }

        /// <summary>
        /// The saved web archive formats ".mht" and ".mhtml" count as HTML.
        /// </summary>
        public static bool IsHtml(string extension)
        {
            extension = extension.ToLower();
            return extension == Htm || extension == Html || extension == Mht || extension == Mhtml;
        }

        /// <summary>
        /// RAR and 7z archives are grouped with ZIP.
        /// </summary>
        public static bool IsZip(string extension)
        {
            extension = extension.ToLower();
            return extension == Zip || extension == Rar || extension == Sevenzip;
        }

        public static bool IsEmail(string extension)
        {
            extension = extension.ToLower();
            return extension == Eml || extension == Msg;
        }

        public static bool IsPdf(string extension)
        {
            extension = extension.ToLower();
            return extension == PDF;
        }

        public static bool IsXps(string extension)
        {
            extension = extension.ToLower();
            return extension == Xps;
        }
    }
}
