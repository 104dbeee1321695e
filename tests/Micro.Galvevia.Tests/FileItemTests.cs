/*
 * Checks FileItem's display helpers without starting the app. It covers the icon name chosen from
 * the output extension, the stage text and colour for each FileStatus, and the done icon together
 * with the retry flag.
 */
using Micro.Galvevia;
using Micro.Galvevia.Models;
using Xamarin.Forms;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class FileItemTests
    {
        /// <summary>
        /// The cases show that matching ignores case (.PNG) and that related types share an icon
        /// (.jpeg→jpg, .tif→tiff, .docm→doc, .mhtml→html, .rtf→txt, .gif→image). An unlisted type
        /// such as .zip gets an empty name.
        /// </summary>
        [Theory]
        [InlineData(".PNG", "png")]
        [InlineData(".jpeg", "jpg")]
        [InlineData(".tif", "tiff")]
        [InlineData(".gif", "image")]
        [InlineData(".pdf", "pdf")]
        [InlineData(".docm", "doc")]
        [InlineData(".mhtml", "html")]
        [InlineData(".rtf", "txt")]
        [InlineData(".zip", "")]
        public void OutputIconFollowsTheFileType(string extension, string icon)
        {
            Assert.Equal(icon, new FileItem { OutputFileExtension = extension }.GetOutputIcon());
        }

        [Theory]
        [InlineData(FileStatus.Uploading, "File is uploading ...", false)]
        [InlineData(FileStatus.Converting, "File is compressing ...", false)]
        [InlineData(FileStatus.DownloadFailed, "Download failed", true)]
        [InlineData(FileStatus.Init, "Convert canceled", true)]
        public void ProgressStatusTellsTheStage(FileStatus status, string text, bool red)
        {
            var item = new FileItem { FileStatus = status };

            Assert.Equal(text, item.GetProgressStatus());
            // Failed or cancelled stages are red at alpha 150. Busy stages use the default colour.
            Assert.Equal(red ? Color.FromRgba(255, 0, 0, 150) : Color.Default, item.GetProgressStatusColor());
        }

        [Fact]
        public void OnlyADoneItemShowsTheDoneIconAndCannotBeRetried()
        {
            var done = new FileItem { FileStatus = FileStatus.Done };
            var failed = new FileItem { FileStatus = FileStatus.UploadFailed };

            // A done item gets the primary-coloured done icon and cannot be retried. An upload
            // failure gets the red error icon and can be retried.
            Assert.Equal(("ic_done_black_24dp", ColorEx.Primary, false), (done.GetStatusIcon(), done.GetStatusColor(), done.GetRetryEnabled()));
            Assert.Equal(("ic_error_outline_black_24dp", Color.Red, true), (failed.GetStatusIcon(), failed.GetStatusColor(), failed.GetRetryEnabled()));
        }
    }
}
