/*
 * Converts or compresses a file by name through HTTP GET calls to a web service. Each public
 * method fills a URL template from Constants.ServiceUrl with escaped arguments and passes it to
 * one generic helper, which deserializes the JSON body. All calls share the one HttpClient created
 * per instance.
 */
namespace Micro.Galvevia.Data
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class MicroService : IMicroService
    {
        private readonly HttpClient _client;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroService"/> class.
        /// </summary>
        public MicroService()
        {
            this._client = new HttpClient();
        }

        public async Task<string> ConvertFile(string fileName, string outputType)
        {
            // Null arguments become empty strings before escaping, because Uri.EscapeDataString
            // throws on null.
            var uri = new Uri(string.Format(Constants.ServiceUrl.ConvertFileUrl, Uri.EscapeDataString(fileName ?? string.Empty), Uri.EscapeDataString(outputType ?? string.Empty)));
            return await this.GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> CompressFile(string fileName)
        {
            var uri = new Uri(string.Format(Constants.ServiceUrl.CompressFileUrl, Uri.EscapeDataString(fileName ?? string.Empty)));
            return await this.GetApiResult<string>(uri).ConfigureAwait(false);
        }

        private async Task<T> GetApiResult<T>(Uri uri)
        {
            // A non-success status, network error or JSON failure all leave this default, so
            // string callers get null instead of an exception.
            T item = default(T);
            try
            {
                var res = await this._client.GetAsync(uri).ConfigureAwait(false);
                if (res.IsSuccessStatusCode)
                {
                    var content = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    item = JsonConvert.DeserializeObject<T>(content);
                }
            }
            catch (Exception)
            {
            }

            return item;
        }
    }
}
