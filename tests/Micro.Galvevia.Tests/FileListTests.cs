using System.IO;
using System.Linq;
using Micro.Galvevia.Models;
using Micro.Galvevia.Pages;
using Micro.Galvevia.Renderers.ListView;
using Micro.Galvevia.Renderers.TableView;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Micro.Galvevia.Tests
{
    public class FileListTests : AppTest
    {
        [Fact]
        public void ALongPressOpensTheOptionsOfThatRow()
        {
            StoreFile("report.pdf", FileStatus.Done);
            File.Delete(StoreFile("gone.pdf", FileStatus.Done).OutputFilePath);
            Start();

            LongPress(0);
            Assert.Equal(new[] { "Open", "Open As", "Share", "Details", "Rename", "Delete" }, Options());
            Assert.Equal("report.pdf", TopPopup<FileOptionPage>().FileItem.Id);

            LongPress(1);
            Assert.Equal(new[] { "Remove from list" }, Options());
        }

        private void LongPress(int row)
        {
            var listView = MainPage.Descendants().OfType<ListViewEx>().Single();
            ((ListViewRenderer)Platform.GetRenderer(listView)).Control.LongPressItem(row);
            WaitUntil(() => PopupNavigation.PopupStack.LastOrDefault() is FileOptionPage);
        }

        private static T TopPopup<T>() => (T)(object)PopupNavigation.PopupStack.Last();

        private static string[] Options() =>
            TopPopup<FileOptionPage>().Descendants().OfType<TableViewEx>().Single().Root[0]
                .Select(cell => ((Label)((StackLayout)((ViewCell)cell).View).Children[1]).Text).ToArray();
    }
}
