/*
 * A file's stage, where Init, as 0, is the default, and upload, convert and download each have a
 * failure state.
 */
namespace Micro.Galvevia.Models
{
    using MvvmHelpers;
    using PCLStorage;
    using Xamarin.Forms;

    public enum FileStatus
    {
        Init,
        Done,
        Uploading,
        UploadFailed,
        Converting,
        ConvertFailed,
        Downloading,
        DownloadFailed,
    }
}
