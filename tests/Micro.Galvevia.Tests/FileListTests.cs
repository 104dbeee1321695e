/*
 * Exercises the main list through the activity. Rows seeded with StoreFile are tapped and
 * long-pressed, and their option popups open, share, show details, rename, delete and sort files.
 * Clear history, the store links, the rate prompt schedule and the quit alert are covered too.
 * Results are read from printed lines starting with intent:, popup:, alert:, toast: or open:, from
 * the files folder and from Settings. The private helpers wait until no popup is open and the view
 * model is idle before acting, because the app does its work asynchronously.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Models;
using Micro.Galvevia.Pages;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class FileListTests : AppTest
    {
        [Fact]
        public void TappingARowOpensItsFileWithTheDefaultApp()
        {
            var item = StoreFile("report.pdf", FileStatus.Done);
            Start();

            Activity.Tap("report");

            // The trailing newline makes the assertion match the whole path, not just a prefix of
            // it.
            Assert.Contains($"intent: android.intent.action.VIEW application/pdf file://{item.OutputFilePath}\n", Output);
        }

        [Fact]
        public void ALongPressOpensTheOptionsOfThatRow()
        {
            StoreFile("report.pdf", FileStatus.Done);
            // This entry stays listed but its file no longer exists, so its options shrink to
            // "Remove from list".
            File.Delete(StoreFile("gone.pdf", FileStatus.Done).OutputFilePath);
            Start();

            LongPress("report");
            Assert.Contains("popup: FileOptionPage: Open | Open As | Share | Details | Rename | Delete\n", Output);
            Assert.Equal("report.pdf", TopPopup<FileOptionPage>().FileItem.Id);
            // Closes the options popup so the next LongPress, which waits for an empty stack, can
            // go ahead.
            PopupNavigation.PopAsync();

            LongPress("gone");
            Assert.Contains("popup: FileOptionPage: Remove from list\n", Output);
        }

        [Fact]
        public void OpenOpenAsAndShareStartTheirIntents()
        {
            var path = StoreFile("report.pdf", FileStatus.Done).OutputFilePath;
            Start();

            foreach (var option in new[] { "Open", "Open As", "Share" })
            {
                LongPress("report");
                Activity.Tap(option);
                // Each of the three options closes the options popup.
                Assert.Empty(PopupNavigation.PopupStack);
            }

            // Open sends a plain VIEW intent. Open As wraps VIEW in a chooser, and Share wraps
            // SEND with the file as the stream extra.
            Assert.Equal(new[]
            {
                $"intent: android.intent.action.VIEW application/pdf file://{path}",
                $"intent: android.intent.action.CHOOSER Open with: android.intent.action.VIEW application/pdf file://{path}",
                $"intent: android.intent.action.CHOOSER Share with: android.intent.action.SEND application/pdf android.intent.extra.STREAM=file://{path}"
            }, Output.Split('\n').Where(line => line.StartsWith("intent:")));
        }

        [Fact]
        public void DetailsShowTheNameSizeLocationAndLastModifiedTime()
        {
            var path = StoreFile("report.pdf", FileStatus.Done).OutputFilePath;
            Start();

            LongPress("report");
            Activity.Tap("Details");

            Assert.IsType<FileDetailPage>(PopupNavigation.PopupStack.Single());
            // The size is 10 B because StoreFile writes the 10-character name as the content.
            Assert.Contains($"popup: FileDetailPage: Name | report.pdf | Size | 10 B | Location | {path} | Last modified | {File.GetLastWriteTime(path):dd-MMM-yyyy HH:mm:ss}", Output);
        }

        [Fact]
        public void RenameRenamesTheFileAndItsEntryUnlessTheNameIsTaken()
        {
            StoreFile("report.pdf", FileStatus.Done);
            StoreFile("other.pdf", FileStatus.Done);
            Start();

            // Renaming report to "other" collides with other.pdf, so a toast appears. Cancel then
            // closes the dialog and leaves report.pdf in place.
            Rename("other");
            Assert.Contains("toast: Filename already exists.", Output);
            Activity.Tap("Cancel");
            Assert.True(File.Exists(Path.Combine(FilesDir, "report.pdf")));

            Rename("final");
            WaitUntil(() => PopupNavigation.PopupStack.Count == 0 && !ViewModel.IsBusy);
            Assert.Equal("final", ViewModel.Items[0].FileName);
            // Exactly two files remain, so the rename moved report.pdf rather than copying it.
            Assert.Equal(new[] { "final.pdf", "other.pdf" }, Directory.GetFiles(FilesDir).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(Path.Combine(FilesDir, "final.pdf"), ViewModel.Items[0].FilePath);
        }

        [Fact]
        public void DeleteRemovesTheFileAndItsEntryAndRemoveFromListTheEntry()
        {
            var report = StoreFile("report.pdf", FileStatus.Done).OutputFilePath;
            // The gone entry is still listed but has no file behind it.
            File.Delete(StoreFile("gone.pdf", FileStatus.Done).OutputFilePath);
            StoreFile("kept.pdf", FileStatus.Done);
            Start();

            LongPress("report");
            Activity.Tap("Delete");
            LongPress("gone");
            // By the time the next long press finds the list idle, Delete has removed report's row
            // and file, leaving gone and kept.
            Assert.Equal(2, ViewModel.Items.Count);
            Assert.False(File.Exists(report));

            Activity.Tap("Remove from list");
            WaitUntil(() => ViewModel.Items.Count == 1);
            Assert.Equal("kept", ViewModel.Items.Single().FileName);
            // Remove from list dropped only the gone entry. The remaining row and its file are
            // untouched.
            Assert.True(File.Exists(Path.Combine(FilesDir, "kept.pdf")));
        }

        [Fact]
        public void SortingByNameOrByNewestReordersTheListAndIsRemembered()
        {
            // The creation dates make newest-first order b, c, a, while name order is a, b, c.
            StoreFile("b.pdf", FileStatus.Done, new DateTime(2021, 1, 1));
            StoreFile("a.pdf", FileStatus.Done, new DateTime(2019, 1, 1));
            StoreFile("c.pdf", FileStatus.Done, new DateTime(2020, 1, 1));
            Start();

            Sort("Name");
            Assert.Equal("abc", string.Concat(ViewModel.Items.Select(i => i.FileName)));

            Activity.Tap("Sort");
            // Reopening Sort shows the remembered choice already checked.
            Assert.True(TopPopup<SortFilePage>().Descendants().OfType<RadioButton>().Single(b => b.IsChecked).Content.Equals("Name"));
            Activity.Tap("Cancel");

            Sort("Date");
            Assert.Equal("bca", string.Concat(ViewModel.Items.Select(i => i.FileName)));
            // After the Date sort, the stored OrderBy value is 0.
            Assert.Equal(0, Settings.OrderBy);
        }

        [Fact]
        public void ClearHistoryDeletesEveryFileOnlyAfterYes()
        {
            StoreFile("report.pdf", FileStatus.Done);
            Start();

            Answer("No");
            Activity.Tap("Clear history");
            Assert.Contains("alert: Clear all: Are you sure you want to delete all converted files? [Yes/No]", Output);
            Assert.Single(Directory.GetFiles(FilesDir));

            Answer("Yes");
            Activity.Tap("Clear history");
            WaitUntil(() => ViewModel.Items.Count == 0);
            Assert.Empty(Directory.GetFiles(FilesDir));
        }

        [Fact]
        public void RateUsAndExploreAppsOpenTheStoreLinks()
        {
            Start();

            Activity.Tap("Rate us");
            Activity.Tap("Explore apps");

            Assert.Contains("open: https://play.google.com/store/apps/details?id=com.micro.galvevia\nopen: https://play.google.com/store/apps/developer?id=SamplePublisher", Output);
            // Following Rate us switches the rate prompt off for good.
            Assert.False(Settings.CanShowRateApp);
        }

        [Fact]
        public void AfterAConversionTheRatePromptShowsWhenItIsDue()
        {
            // Unlimited lets the repeated Adds skip the four-hour wait between conversions that
            // PurchaseTests shows.
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = "com.micro.galvevia.unlimited" });
            Constants.ServiceUrl.ApiBaseUrl = Converter.Url;
            Start();

            Convert(1, prompted: true);
            Activity.Tap("Later");

            Convert(2, prompted: false);
            // Setting the last showing four days back is not enough by itself to bring the prompt
            // back.
            Settings.LastShowRateApp = DateTime.UtcNow.AddDays(-4);
            Convert(3, prompted: false);

            // With AppOpenCount also at 3, the prompt shows again.
            Settings.AppOpenCount = 3;
            Convert(4, prompted: true);
            Activity.Tap("Explore Apps");
            // Explore Apps leaves the prompt enabled, while Rate turns it off.
            Assert.True(Settings.CanShowRateApp);

            Settings.LastShowRateApp = DateTime.UtcNow.AddDays(-4);
            Settings.AppOpenCount = 3;
            Convert(5, prompted: true);
            Activity.Tap("Rate");

            Assert.Empty(PopupNavigation.PopupStack);
            Assert.False(Settings.CanShowRateApp);
            // The developer page comes first, from Explore Apps, then the app page from Rate.
            Assert.Equal(new[] { "open: https://play.google.com/store/apps/developer?id=SamplePublisher", "open: https://play.google.com/store/apps/details?id=com.micro.galvevia" },
                Output.Split('\n').Where(line => line.StartsWith("open:")));
        }

        [Fact]
        public void BackAsksToQuitAndOnlyYesClosesTheApp()
        {
            Start();

            Answer("No");
            Activity.OnBackPressed();
            Assert.Contains("alert: Quit: Are you sure you want to quit the app? [Yes/No]", Output);
            // SpinUntil returns false after 200 ms without the activity finishing, which shows
            // that No keeps the app open.
            Assert.False(SpinWait.SpinUntil(() => Activity.IsFinishing, 200));

            Answer("Yes");
            Activity.OnBackPressed();
            WaitUntil(() => Activity.IsFinishing);
        }

        /// <summary>Picks a new PDF and waits for its row; then for the rate prompt, or else for the interstitial ad.</summary>
        private void Convert(int count, bool prompted)
        {
            // Counts the interstitials shown so far, so a conversion without a prompt is
            // recognised by one more interstitial.
            var interstitials = Regex.Matches(Output, "shown and closed").Count;
            Answer(WritePdf($"file{count}.pdf"));
            Activity.Tap("Add");
            // For example, Convert(2, false) waits for a second row plus a new "shown and closed"
            // line.
            WaitUntil(() => ViewModel.Items.Count == count && (prompted ? PopupNavigation.PopupStack.LastOrDefault() is RateAppPage : Regex.Matches(Output, "shown and closed").Count > interstitials));
            // Fails if a prompt appears when none was expected, even though the wait above was
            // satisfied.
            Assert.Equal(prompted, PopupNavigation.PopupStack.LastOrDefault() is RateAppPage);
        }

        private void Rename(string name)
        {
            LongPress("report");
            Activity.Tap("Rename");
            Activity.Type(name);
            Activity.Tap("OK");
        }

        private void Sort(string by)
        {
            Activity.Tap("Sort");
            Activity.Tap(by);
            Activity.Tap("OK");
            WaitUntil(() => PopupNavigation.PopupStack.Count == 0 && !ViewModel.IsBusy);
        }

        private void LongPress(string row)
        {
            // Waits for idle first so the hold lands on the refreshed list and not on a popup.
            WaitUntil(() => PopupNavigation.PopupStack.Count == 0 && !ViewModel.IsBusy);
            Activity.Hold(row);
            WaitUntil(() => PopupNavigation.PopupStack.LastOrDefault() is FileOptionPage);
        }

        /// <summary>
        /// The cast goes through object because T has no constraint relating it to PopupPage.
        /// </summary>
        private static T TopPopup<T>() => (T)(object)PopupNavigation.PopupStack.Last();
    }
}
