/*
 * Offers a popup menu of actions for one listed file. The constructor waits for PCLStorage to
 * resolve the path. If the path resolves to a file, it builds six action rows; if not, it builds
 * only a "Remove from list" row. Each row is a tappable cell wired to a handler. Some handlers
 * call the platform IFileService; others close this popup and open a detail or rename popup.
 * Delete and removal rewrite the JSON list in Settings.FileList and then ask the MainViewModel
 * held as BindingContext to reload.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using PCLStorage;
using Xamarin.Forms.Xaml;
using Micro.Galvevia.Models;
using Newtonsoft.Json;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.ViewModels;
using Micro.Galvevia.Interfaces;
using Plugin.InAppBilling;
using Micro.Galvevia.Renderers.Views;
using Micro.Galvevia.Renderers.TableView;

namespace Micro.Galvevia.Pages
{
    public partial class FileOptionPage : PopupPage
	{
        /// <summary>
        /// Null unless the BindingContext is a MainViewModel; Rename passes it on, and Delete and
        /// RemoveFromList call it directly.
        /// </summary>
        protected MainViewModel ViewModel => BindingContext as MainViewModel;
        public FileItemModel FileItem { get; set; }

        public FileOptionPage(FileItemModel fileItem)
		{
			InitializeComponent();

            FileItem = fileItem;

            // An empty or null path skips the lookup, so such an item only gets the remove option.
            bool hasFileOutputPath = false;
            if (!string.IsNullOrEmpty(FileItem.FilePath))
            {
                // Result blocks the constructor until the lookup finishes; a null result means no
                // file exists at the path.
                hasFileOutputPath = FileSystem.Current.GetFileFromPathAsync(FileItem.FilePath).Result != null;
            }

            if (hasFileOutputPath)
            {
                AddItemToTableSection(optionSection, "Open", "ic_folder_open_black_24dp", OpenFile_OnTapped);
                AddItemToTableSection(optionSection, "Open As", "ic_open_with_black_24dp", OpenFileWith_OnTapped);
                AddItemToTableSection(optionSection, "Share", "ic_share_black_24dp", Share_OnTapped);
                AddItemToTableSection(optionSection, "Details", "ic_info_black_24dp", Details_OnTapped);
                AddItemToTableSection(optionSection, "Rename", "ic_edit_black_24dp", Rename_OnTapped);
                AddItemToTableSection(optionSection, "Delete", "ic_delete_black_24dp", Delete_OnTapped);

            // The table height is set by hand for the number of rows: 360 for these six and 110
            // for the single row below. It must be changed if rows are added or removed.
            tableView.HeightRequest = 360;
            }
            else
            {
                AddItemToTableSection(optionSection, "Remove from list", "ic_delete_black_24dp", RemoveFromList_OnTapped);
                tableView.HeightRequest = 110;
            }
        }

        /// <summary>
        /// Builds one menu row: an icon and a label laid out side by side inside a ViewCell. The
        /// handler is optional.
        /// </summary>
        private void AddItemToTableSection(TableSection section, string title, string icon, Action<object, EventArgs> tapped = null)
        {
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                Spacing = 20                
            };
            stackLayout.Children.Add(new IconView
            {
                Source = icon,
                Foreground = ColorEx.Primary,
                WidthRequest = 30,
                HeightRequest = 30
            });
            stackLayout.Children.Add(new Label
            {
                Text = title,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            });

            var viewCell = new ViewCell
            {
                View = stackLayout
            };
            // The null-conditional invoke makes a row added without a handler do nothing when
            // tapped.
            viewCell.Tapped += (sender, args) => tapped?.Invoke(sender, args);
            section.Add(viewCell);
        }

        private async void OpenFile_OnTapped(object sender, EventArgs e)
        {
            // Passes true here and false in OpenFileWith_OnTapped; that flag is the only
            // difference between the two handlers.
            DependencyService.Get<IFileService>().OpenFile(FileItem?.FilePath, true);
            await PopupNavigation.PopAsync(true);
        }

        private async void OpenFileWith_OnTapped(object sender, EventArgs e)
        {
            DependencyService.Get<IFileService>().OpenFile(FileItem?.FilePath, false);
            await PopupNavigation.PopAsync(true);
        }

        private async void Share_OnTapped(object sender, EventArgs e)
        {
            DependencyService.Get<IFileService>().SendFile(FileItem?.FilePath, false);
            await PopupNavigation.PopAsync(true);
        }

        private async void Details_OnTapped(object sender, EventArgs e)
        {
            // This popup is closed first, so the detail popup replaces it rather than stacking on
            // top.
            await PopupNavigation.PopAsync(true);
            await PopupNavigation.PushAsync(new FileDetailPage(FileItem), true);
        }

        private async void Rename_OnTapped(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
            // The rename popup receives this page's view model as its BindingContext.
            await PopupNavigation.PushAsync(new RenamePage(FileItem) { BindingContext = ViewModel }, true);
        }

        private async void Delete_OnTapped(object sender, EventArgs e)
        {
            // The file is removed from storage only if it still resolves; the list entry is
            // removed either way.
            var file = await FileSystem.Current.GetFileFromPathAsync(FileItem.FilePath);
            if (file != null)
                await file.DeleteAsync();

            var fileList = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
            // Walks backwards and stops at the first hit, so at most one entry is removed: the
            // last one with this Id. Any earlier duplicates stay in the list.
            for (var i = fileList.Count - 1; i >= 0; i--)
            {
                if (fileList[i].Id == FileItem.Id)
                {
                    fileList.RemoveAt(i);
                    break;
                }
            }
            // The trimmed list is saved before the reload, so the saved list already reflects the
            // removal when the view model reloads.
            Settings.FileList = JsonConvert.SerializeObject(fileList);
            if (ViewModel.CanExcecuteLoadFileItemCommand())
                await ViewModel.ExecuteLoadFileItemCommand();

            // The popup closes only after the list update and reload have been awaited.
            await PopupNavigation.PopAsync(true);
        }

        private async void RemoveFromList_OnTapped(object sender, EventArgs e)
        {
            // Same list removal as Delete_OnTapped, but no file on storage is touched; this is the
            // only action offered when the path does not resolve.
            var fileList = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
            for (var i = fileList.Count - 1; i >= 0; i--)
            {
                if (fileList[i].Id == FileItem.Id)
                {
                    fileList.RemoveAt(i);
                    break;
                }
            }
            Settings.FileList = JsonConvert.SerializeObject(fileList);
            if (ViewModel.CanExcecuteLoadFileItemCommand())
                await ViewModel.ExecuteLoadFileItemCommand();

            await PopupNavigation.PopAsync(true);
        }
    }
}
