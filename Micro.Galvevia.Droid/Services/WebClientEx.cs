/*
 * Carries out uploads and downloads for the shared code with a new System.Net.WebClient for each
 * call, forwarding that client's progress as this class's events. Every failure is caught rather
 * than thrown. The completed event is raised once per call, after the client is disposed, so
 * callers learn the outcome only from its arguments.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Micro.Galvevia.Droid.Services;
using Micro.Galvevia.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Dependency(typeof(WebClientEx))]
namespace Micro.Galvevia.Droid.Services
{
    /// <summary>
    /// One transfer per instance. The upload completes with the name the service answers (a JSON
    /// string) as UserState, or an empty one and the Error; the download completes with the bytes,
    /// or none on failure.
    /// </summary>
    public class WebClientEx : IWebClientEx
    {
        public event UploadProgressChanged UploadProgressChanged;

        public event UploadFileCompleted UploadFileCompleted;

        public event DownloadProgressChanged DownloadProgressChanged;

        public event DownloadFileCompleted DownloadFileCompleted;

        public async Task UploadFile(string[] fileData, string address)
        {
            // Starts empty so that a failed upload still completes with a name that is not null.
            var completed = new ProgressCompletedEventArgs { UserState = string.Empty };
            using (var client = new WebClient())
            {
                client.UploadProgressChanged += (sender, e) => UploadProgressChanged?.Invoke(this,
                    new ProgressChangedEventArgs(e.BytesReceived, e.BytesSent, e.TotalBytesToReceive, e.TotalBytesToSend, e.ProgressPercentage, e.UserState));
                try
                {
                    // Only the first path in fileData is sent; an empty array throws
                    // IndexOutOfRangeException, which ends up as the Error.
                    completed.Result = await client.UploadFileTaskAsync(address, fileData[0]);
                    // The response is read as a UTF-8 JSON string: a body of "a.png" with its JSON
                    // quotes gives a.png, and a JSON null gives empty. A body that is not a JSON
                    // string throws, which leaves Result set but UserState empty.
                    completed.UserState = JsonConvert.DeserializeObject<string>(Encoding.UTF8.GetString(completed.Result)) ?? string.Empty;
                }
                catch (Exception ex)
                {
                    completed.Error = ex;
                }
            }
            UploadFileCompleted?.Invoke(this, completed);
        }

        public async Task DownloadFile(string address)
        {
            // Starts as zero bytes so that a failed download completes with an empty array rather
            // than null, and with no ContentType.
            var completed = new DownloadProgressCompletedEventArgs { DataArray = new byte[0] };
            using (var client = new WebClient())
            {
                client.DownloadProgressChanged += (sender, e) => DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs { Percentage = e.ProgressPercentage });
                try
                {
                    completed.DataArray = await client.DownloadDataTaskAsync(address);
                    completed.ContentType = client.ResponseHeaders[HttpResponseHeader.ContentType];
                }
                catch (Exception)
                {
                }
            }
            DownloadFileCompleted?.Invoke(this, completed);
        }
    }
}
