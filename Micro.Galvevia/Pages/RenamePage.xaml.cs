/*
 * A popup that renames a converted file in its own folder and updates the stored record. On
 * appearing, the text box is filled with the current name. OK keeps the directory and extension of
 * FilePath, stops if the new name is taken or the source is missing, and moves the file. It then
 * rewrites the matching entry in the JSON file list kept in settings, and reloads the view model's
 * list if the command can run. The popup closes after a move whether or not a matching record was
 * found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Interfaces;
using Micro.Galvevia.ViewModels;
using Newtonsoft.Json;
using PCLStorage;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Micro.Galvevia.Pages
{
    public partial class RenamePage : PopupPage
    {
        /// <summary>
        /// Null when the binding context is not a MainViewModel. OK_OnClicked uses it only after a
        /// matching record is found.
        /// </summary>
        protected MainViewModel ViewModel => BindingContext as MainViewModel;
        public Models.FileItemModel FileItem { get; set; }

        public RenamePage(Models.FileItemModel fileItem)
        {
            InitializeComponent();
            FileItem = fileItem;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            txtRename.Text = FileItem.FileName;
            txtRename.Focus();
        }

        async void Cancel_OnClicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }

        async void OK_OnClicked(object sender, EventArgs e)
        {
            // Empty text keeps the popup open. The user types only the base name, so "report" with
            // a FilePath of ".../a.pdf" becomes ".../report.pdf".
            if (txtRename.Text.Length <= 0) return;
            var ext = Path.GetExtension(FileItem.FilePath);
            var dir = Path.GetDirectoryName(FileItem.FilePath);
            var newFilePath = Path.Combine(dir, txtRename.Text + ext);
            // A null result means there is no file at that path, so the name is free.
            var existsFile = await FileSystem.Current.GetFileFromPathAsync(newFilePath);
            if (existsFile != null)
            {
                "Filename already exists.".ToToast();
                return;
            }
            var file = await FileSystem.Current.GetFileFromPathAsync(FileItem.FilePath);
            if (file == null)
            {
                "File not found".ToToast();
                return;
            }

            await file.MoveAsync(newFilePath);

            // The list is read only after the move succeeds, so the saved paths change only once
            // the file has actually moved.
            var json = Helpers.Settings.FileList;

            var fileList = JsonConvert.DeserializeObject<List<Models.FileItem>>(json);
            var converFile = fileList.FirstOrDefault(p => p.Id == FileItem.Id);
            if (converFile != null)
            {
                converFile.OutputFilePath = newFilePath;
                converFile.OutputFileName = Path.GetFileName(newFilePath);
                Helpers.Settings.FileList = JsonConvert.SerializeObject(fileList);
                // The list reloads only when the view model reports that the command can run.
                if (ViewModel.CanExcecuteLoadFileItemCommand())
                    await ViewModel.ExecuteLoadFileItemCommand();
            }
            await PopupNavigation.PopAsync();
        }
    }
}
