/*
 * Checks the state a start leaves. Stored entries are listed with their sizes or stages, the open
 * count is 1, and the banner and interstitial are set up. Reloading the list changes the bound
 * collection on the calling thread, and a done entry whose file is gone reads "File not found".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Models;
using Micro.Galvevia.Renderers.Admob;
using Nito.AsyncEx;
using Xamarin.Forms;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void TheMainPageListsTheStoredFilesAndAddsTheBanner()
        {
            StoreFile("report.pdf", FileStatus.Done);
            StoreFile("notes.pdf", FileStatus.UploadFailed);

            Start();

            // "10 B" because StoreFile writes the 10-character name as the file's content.
            Assert.Equal(new[] { "report 10 B", "notes Upload failed" }, ViewModel.Items.Select(i => $"{i.FileName} {i.ProgressStatus}"));
            // A new install has no opens recorded, so this first Start counts as one.
            Assert.Equal(1, Settings.AppOpenCount);
            var banner = ((StackLayout)MainPage.Content).Children.OfType<AdMobView>().Single();
            Assert.Equal((360.0, 50.0), (banner.WidthRequest, banner.HeightRequest));
            Assert.Contains("ad: interstitial YOUR_ADMOB_INTERSTITIAL_ID loaded", Output);
        }

        [Fact]
        public void TheBoundListChangesOnTheThreadThatLoadsIt()
        {
            StoreFile("report.pdf", FileStatus.Done);
            Start();
            var threads = new List<int>();
            ViewModel.Items.CollectionChanged += (sender, e) => threads.Add(Environment.CurrentManagedThreadId);

            // AsyncContext.Run runs the command on this thread with a single-threaded context, so
            // its continuations come back here.
            AsyncContext.Run(ViewModel.ExecuteLoadFileItemCommand);

            // Exactly one change event was raised by the reload, and it was raised on the test's
            // own thread.
            Assert.Equal(new[] { Environment.CurrentManagedThreadId }, threads);
        }

        [Fact]
        public void ADoneFileThatIsGoneIsShownAsNotFound()
        {
            var item = StoreFile("report.pdf", FileStatus.Done);
            File.Delete(item.OutputFilePath);

            Start();

            Assert.Equal("File not found", ViewModel.Items.Single().ProgressStatus);
        }
    }
}
