/*
 * Gathers the app's shared constants: a delay value, the converter service URL templates, message
 * names and store links. The URL templates are built from ApiBaseUrl on every read. The Android
 * store link asks the platform service for the package name each time.
 */
using Xamarin.Forms;
using Micro.Galvevia.Interfaces;

namespace Micro.Galvevia
{
    public class Constants
    {
        public const int DelayTime = 4;

        public class ServiceUrl
        {
            /// <summary>
            /// A setting: a run points it at its own converter.
            /// </summary>
            public static string ApiBaseUrl = "https://www.fileconvert.example";
            /// <summary>
            /// Expects six format arguments in this order: platform, device id, model, version, app
            /// name, app version.
            /// </summary>
            public static string UploadFileUrl => ApiBaseUrl + "/Micro/UploadFile?platform={0}&deviceId={1}&model={2}&version={3}&appName={4}&appVersion={5}";
            /// <summary>
            /// Expects the file name first and the output type second.
            /// </summary>
            public static string ConvertFileUrl => ApiBaseUrl + "/Micro/ConvertFile?fileName={0}&outputType={1}";
            /// <summary>
            /// Computed properties, so changing ApiBaseUrl at run time redirects every URL template
            /// read after the change.
            /// </summary>
            public static string CompressFileUrl => ApiBaseUrl + "/Micro/CompressPdf?fileName={0}";
            public static string DownloadFileUrl => ApiBaseUrl + "/Micro/DownloadFile?fileName={0}";
        }

        /// <summary>
        /// The sending and listening code must use the same string to match.
        /// </summary>
        public class MessageKeys
        {
            public const string Purchased = "Purchased";
            public const string ConversionSelected = "ConversionSelected";
        }

        public class AppInfo
        {

            /// <summary>
            /// Resolves IDevice through DependencyService on every read. If no platform
            /// implementation is registered, Get returns null and this getter throws.
            /// </summary>
            public static string AndroidUrl
            {
                get
                {
                    return $"https://play.google.com/store/apps/details?id={DependencyService.Get<IDevice>().PackageName}";
                }
            }

            /// <summary>
            /// The iOS and Windows links return an empty string, never null, so callers can test
            /// for emptiness.
            /// </summary>
            public static string iOSUrl
            {
                get
                {
                    return string.Empty;
                }
            }

            public static string WindowUrl
            {
                get
                {
                    return string.Empty;
                }
            }

            public static string AndroidPublisherUrl
            {
                get
                {
                    return "https://play.google.com/store/apps/developer?id=SamplePublisher";
                }
            }

            public static string iOSPublisherUrl
            {
                get
                {
                    return "";
                }
            }

            public static string WindowPublisherUrl
            {
                get
                {
                    return "";
                }
            }
        }
    }
}
