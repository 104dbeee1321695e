/*
 * Drives compression end to end against the converter server running in this process. A picked PDF
 * is uploaded, compressed and saved into the files folder with its size shown. A text file is
 * refused with a toast. An upload made before the server listens fails and succeeds when retried.
 * ConvertFile is also called directly on an uploaded file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Interfaces;
using Micro.Galvevia.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class CompressTests : AppTest
    {
        [Fact]
        public void APickedPdfComesBackCompressedAndListedWithItsSize()
        {
            // Converter.Url starts the shared server on first use. It is set before Start so the
            // test's uploads go to it.
            Constants.ServiceUrl.ApiBaseUrl = Converter.Url;
            Start();

            var picked = WritePdf("My Report.pdf");
            Answer(picked);
            Activity.Tap("Add");

            // The rate prompt comes last in a successful conversion here, so its appearance is
            // taken as the sign the row is final.
            WaitUntil(() => PopupNavigation.PopupStack.LastOrDefault() is RateAppPage);
            var row = ViewModel.Items.Single();
            Assert.Equal(Path.Combine(FilesDir, "My Report.pdf"), row.FilePath);
            var compressed = File.ReadAllText(row.FilePath);
            Assert.StartsWith("%PDF-", compressed);
            Assert.Contains("%%EOF", compressed);
            Assert.NotEqual(File.ReadAllText(picked), compressed);
            // The size is the byte count divided by 1024 with at most two decimals. For example,
            // 1536 bytes gives "1.5 KB".
            Assert.Equal($"{new FileInfo(row.FilePath).Length / 1024.0:0.##} KB", row.ProgressStatus);
        }

        [Fact]
        public void ANonPdfIsRefusedWithAToast()
        {
            Start();
            var text = Path.Combine(FilesDir, "..", "notes.txt");
            File.WriteAllText(text, "notes");

            Answer(text);
            Activity.Tap("+");

            Assert.Contains("toast: You must select a PDF(.pdf) file", Output);
            // LastConverted stays at MinValue, showing the refused pick recorded no conversion.
            Assert.Equal(DateTime.MinValue, Settings.LastConverted);
        }

        [Fact]
        public void AFailedUploadIsRetriedByTappingItsStatusIcon()
        {
            // Only a free port is chosen here. Nothing listens on it yet, so the first upload
            // fails.
            var url = Converter.FreeUrl();
            Constants.ServiceUrl.ApiBaseUrl = url;
            Start();
            Answer(WritePdf("draft.pdf"));
            Activity.Tap("Add");
            WaitUntil(() => ViewModel.Items.Count == 1);
            Assert.Equal("Upload failed", ViewModel.Items[0].ProgressStatus);

            // Starting the server on that same URL is what lets the retry succeed.
            Converter.Start(url);
            Activity.TapIcon("draft");

            WaitUntil(() => PopupNavigation.PopupStack.LastOrDefault() is RateAppPage);
            Assert.Equal("ic_done_black_24dp", ViewModel.Items.Single().StatusIcon);
        }

        [Fact]
        public async Task ConvertFileNamesTheConvertedFileOrNullForAnUnknownName()
        {
            Constants.ServiceUrl.ApiBaseUrl = Converter.Url;
            Start();
            var client = DependencyService.Get<IWebClientEx>(DependencyFetchTarget.NewInstance);
            object uploaded = null;
            client.UploadFileCompleted += (sender, e) => uploaded = e.UserState;
            // Every placeholder in the upload URL is filled with an empty string. The UserState of
            // the completion event carries the name that is then passed to ConvertFile.
            await client.UploadFile(new[] { WritePdf("a.pdf") }, string.Format(Constants.ServiceUrl.UploadFileUrl, "", "", "", "", "", ""));

            Assert.EndsWith(".png", await ViewModel.ConvertFile((string)uploaded, "png"));
            Assert.Null(await ViewModel.ConvertFile("unknown.pdf", "png"));
        }
    }
}
