using System;
using System.IO;
using Android.Content;
using Android.Webkit;
using Micro.Galvevia.Droid.Services;
using Micro.Galvevia.Interfaces;
using PCLStorage;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileService))]
namespace Micro.Galvevia.Droid.Services
{
    public class FileService : IFileService
    {
        /// <summary>
        /// The app's own storage.
        /// </summary>
        public IFolder RootFolder => FileSystem.Current.LocalStorage;

        public void OpenFile(string filePath, bool useDefaultApp = true)
        {
            var intent = new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.Parse("file://" + filePath), GetMimeType(filePath));
            StartActivity(intent, useDefaultApp, "Open with");
        }

        public void SendFile(string filePath, bool useDefaultApp = true)
        {
            var intent = new Intent(Intent.ActionSend).SetType(GetMimeType(filePath)).PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + filePath));
            StartActivity(intent, useDefaultApp, "Share with");
        }

        public DateTime GetLastModified(string filePath)
        {
            return File.GetLastWriteTime(filePath);
        }

        /// <summary>
        /// Without the default app, the user chooses one.
        /// </summary>
        private static void StartActivity(Intent intent, bool useDefaultApp, string chooserTitle)
        {
            Forms.Context.StartActivity(useDefaultApp ? intent : Intent.CreateChooser(intent, chooserTitle));
        }

        private static string GetMimeType(string filePath)
        {
            // GetExtension keeps the dot and the case, so "Scan.PDF" gives ".PDF", which is
            // trimmed and lowered to "pdf" for the lookup; an extension the map does not know
            // gives a null type.
            return MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(filePath).TrimStart('.').ToLower());
        }
    }
}
