/*
 * Shows a popup with one file's details: its name with the path's extension, the output size
 * stored for it in the saved file list, its path, and its last-modified time from the platform
 * file service.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Micro.Galvevia.Models;
using Micro.Galvevia.Interfaces;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.ViewModels;
using PCLStorage;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using System.IO;

namespace Micro.Galvevia.Pages
{
    public partial class FileDetailPage : PopupPage
    {
        public FileItemModel FileItem { get; set; }

        public FileDetailPage(FileItemModel fileItem)
		{
			InitializeComponent();

            FileItem = fileItem;
            BindData();
        }

        private void BindData()
        {
            var fileList = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
            // The size is looked up by Id in the JSON list stored in Settings.FileList; if no
            // entry matches, file is null and the size label gets no text.
            var file = fileList.FirstOrDefault(p => p.Id == FileItem.Id);
            // The extension comes from the path, so a FileName of "report" with a path ending in
            // ".pdf" shows "report.pdf".
            lblName.Text = FileItem.FileName + Path.GetExtension(FileItem.FilePath);
            lblSize.Text = file?.OutputFileSize;
            lblLocation.Text = FileItem.FilePath;
            lblLastModified.Text = DependencyService.Get<IFileService>().GetLastModified(FileItem.FilePath).ToString("dd-MMM-yyyy HH:mm:ss");
        }
    }
}
