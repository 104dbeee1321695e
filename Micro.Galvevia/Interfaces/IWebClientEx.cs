/// <summary>
/// Declares progress and completion callbacks for uploads and downloads, and an interface that
/// exposes them as events beside awaitable upload and download methods taking an address. The
/// delegates sit in the global namespace, so users need no using directive.
/// </summary>
public delegate void UploadProgressChanged(object sender, ProgressChangedEventArgs e);

public delegate void UploadFileCompleted(object sender, ProgressCompletedEventArgs e);

public delegate void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e);

public delegate void DownloadFileCompleted(object sender, DownloadProgressCompletedEventArgs e);

namespace Micro.Galvevia.Interfaces
{
    using System.Threading.Tasks;

    public interface IWebClientEx
    {
        event UploadProgressChanged UploadProgressChanged;

        event UploadFileCompleted UploadFileCompleted;

        event DownloadProgressChanged DownloadProgressChanged;

        event DownloadFileCompleted DownloadFileCompleted;

        Task UploadFile(string[] fileData, string address);

        Task DownloadFile(string address);
    }
}
