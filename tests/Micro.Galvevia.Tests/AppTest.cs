/*
 * Gives each app test a new install to drive. The constructor points APP_DATA_DIR at a new
 * temporary folder, routes console output into a buffer, clears the billing products and
 * purchases, resets both IAP products and empties the popup stack, so a test sees none of an
 * earlier test's state. xUnit runs the tests one at a time. A test seeds files with StoreFile or
 * WritePdf, queues console answers with Answer, then calls Start, which creates the activity and
 * blocks until the main page has loaded. Output returns everything printed since construction.
 * WaitUntil polls a condition for up to thirty seconds.
 */
using System;
using System.IO;
using System.Threading;
using Micro.Galvevia.Droid;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.IAP;
using Micro.Galvevia.Models;
using Micro.Galvevia.Pages;
using Micro.Galvevia.ViewModels;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Micro.Galvevia.Tests
{
    /// <summary>
    /// Each test runs the app as a new install in a data folder of its own, with the unpaid store,
    /// and sees what the device prints.
    /// </summary>
    public abstract class AppTest
    {
        /// <summary>
        /// Holds every line the app prints during this test. The console writes to it only through
        /// the synchronized wrapper, and Output reads it under a lock on that same wrapper.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();
        private readonly TextWriter _syncOutput;

        protected AppTest()
        {
            // Each test instance gets its own temporary folder. FilesDir, WritePdf and StoreFile
            // all derive their paths from this variable.
            Environment.SetEnvironmentVariable("APP_DATA_DIR", Directory.CreateTempSubdirectory("galvevia").FullName);
            // Created up front so StoreFile and WritePdf can write files before Start runs.
            Directory.CreateDirectory(FilesDir);
            _syncOutput = TextWriter.Synchronized(_output);
            Console.SetOut(_syncOutput);
            // With no lines, this drops any answers an earlier test left queued on the console
            // input.
            Answer();
            CrossInAppBilling.Current.Products.Clear();
            CrossInAppBilling.Current.Purchases.Clear();
            IAPHelper.RemoveAds = new InAppBillingProduct();
            IAPHelper.UnlimitedConversion = new InAppBillingProduct();
            // The popup stack is static and would otherwise carry an earlier test's popups.
            // PopAsync removes the top page before it returns, so the loop ends.
            while (PopupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.PopAsync();
            }
        }

        protected static string FilesDir => Path.Combine(Environment.GetEnvironmentVariable("APP_DATA_DIR"), "files");

        protected MainActivity Activity { get; private set; }

        /// <summary>
        /// Valid only after Start. It casts the NavigationPage's root page, so it throws if the
        /// app's MainPage is anything else.
        /// </summary>
        protected MainPage MainPage => (MainPage)((NavigationPage)Application.Current.MainPage).RootPage;

        protected MainViewModel ViewModel => (MainViewModel)MainPage.BindingContext;

        protected string Output
        {
            get
            {
                lock (_syncOutput)
                {
                    return _output.ToString();
                }
            }
        }

        /// <summary>What the user answers to the next prompts, one line each.</summary>
        protected static void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Join("\n", lines)));

        /// <summary>
        /// SpinUntil returns false on timeout, so a condition that never holds fails the test after
        /// thirty seconds instead of hanging it.
        /// </summary>
        internal static void WaitUntil(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(30)));

        /// <summary>A one-page PDF outside the app's storage, to be picked.</summary>
        protected static string WritePdf(string name)
        {
            // The ".." places the PDF in the data folder beside files, outside the folder the app
            // stores its output in.
            var path = Path.Combine(FilesDir, "..", name);
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
                + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
            // Resolves the "..", so the returned path is the plain full path that the picker
            // answer uses.
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// Writes a file whose content is its own name and appends a matching entry to the JSON
        /// list in Settings.FileList. For "report.pdf" that is 10 bytes, and OutputFileSize is "10
        /// B".
        /// </summary>
        protected static FileItem StoreFile(string name, FileStatus status, DateTime created = default)
        {
            var path = Path.Combine(FilesDir, name);
            File.WriteAllText(path, name);
            var item = new FileItem { Id = name, CreatedDate = created, FileName = name, FileExtension = ".pdf", OutputFileName = name, OutputFilePath = path, OutputFileExtension = ".pdf", OutputFileSize = $"{name.Length} B", FileStatus = status };
            var items = JsonConvert.DeserializeObject<System.Collections.Generic.List<FileItem>>(Settings.FileList);
            items.Add(item);
            Settings.FileList = JsonConvert.SerializeObject(items);
            return item;
        }

        /// <summary>Android starts the app; returns once the main page has loaded.</summary>
        protected void Start()
        {
            Activity = new MainActivity();
            Activity.PerformCreate(null);
            // Loaded means initialised, idle, and the page holds one child, or two when ads are
            // on. StartTests shows the second child is the banner.
            WaitUntil(() => ViewModel.IsInitialized && !ViewModel.IsBusy && ((StackLayout)MainPage.Content).Children.Count == (Settings.HasAds ? 2 : 1));
        }
    }
}
