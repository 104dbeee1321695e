/*
 * Holds a saved conversion record (FileItem) and derives its list display values through extension
 * methods. FileItemModel is the flat shape a list row binds to. Input icons come from
 * FileExtension and output icons from OutputFileExtension, each mapped to a short type key. For
 * the Done status, the progress text and colour also check the file service's root folder for the
 * output file, waiting synchronously on that check.
 */
using System;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Interfaces;
using Xamarin.Forms;

namespace Micro.Galvevia.Models
{
    public class FileItem
    {
        /// <summary>
        /// Id matches FileItemModel.Id, and RenamePage uses it to find this record in the saved
        /// list.
        /// </summary>
        public string Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FileExtension { get; set; }
        public string OutputFileName { get; set; }
        public string OutputFilePath { get; set; }
        public string OutputFileExtension { get; set; }
        /// <summary>
        /// Already a display string, shown as it is as progress text when the output file exists.
        /// </summary>
        public string OutputFileSize { get; set; }
        public FileStatus FileStatus { get; set; }
    }

    public static class FileItemExtension
    {
        public static string GetOutputIcon(this FileItem fileItem)
        {
            return IconFromFileType(fileItem.OutputFileExtension);
        }

        public static string GetProcessingIcon(this FileItem fileItem)
        {
            return IconFromFileType(fileItem.FileExtension);
        }

        /// <summary>
        /// Any status not listed here falls through to "Convert canceled".
        /// </summary>
        public static string GetProgressStatus(this FileItem fileItem)
        {
            switch (fileItem.FileStatus)
            {
                case FileStatus.Uploading:
                    return "File is uploading ...";
                case FileStatus.UploadFailed:
                    return "Upload failed";
                case FileStatus.Downloading:
                    return "File is downloading ...";
                case FileStatus.DownloadFailed:
                    return "Download failed";
                case FileStatus.Converting:
                    return "File is compressing ...";
                case FileStatus.ConvertFailed:
                    return "Convert failed";
                case FileStatus.Done:
                    // A Done record still reports "File not found" when the root folder check does
                    // not report OutputFilePath as an existing file.
                    var isExists = DependencyService.Get<IFileService>().RootFolder.CheckExistsAsync(fileItem.OutputFilePath).Result;
                    return isExists == PCLStorage.ExistenceCheckResult.FileExists ? $"{fileItem.OutputFileSize}" : "File not found";
            }
            return "Convert canceled";
        }

        /// <summary>
        /// Active statuses keep the default colour. Failures and all other statuses use translucent
        /// red (alpha 150 of 255), and so does Done when the output file is missing.
        /// </summary>
        public static Color GetProgressStatusColor(this FileItem fileItem)
        {
            switch (fileItem.FileStatus)
            {
                case FileStatus.Uploading:
                case FileStatus.Converting:
                case FileStatus.Downloading:
                    return Color.Default;
                case FileStatus.Done:
                    var isExists = DependencyService.Get<IFileService>().RootFolder.CheckExistsAsync(fileItem.OutputFilePath).Result;
                    return isExists == PCLStorage.ExistenceCheckResult.FileExists ? Color.Default : Color.FromRgba(255, 0, 0, 150);
                default:
                    return Color.FromRgba(255, 0, 0, 150);
            }
        }

        /// <summary>
        /// Done is the only status shown as success. Every other status gets the error icon here,
        /// red in GetStatusColor and an enabled retry in GetRetryEnabled.
        /// </summary>
        public static string GetStatusIcon(this FileItem fileItem)
        {
            switch (fileItem.FileStatus)
            {
                case FileStatus.Done:
                    return "ic_done_black_24dp";
            }
            return "ic_error_outline_black_24dp";
        }

        public static Color GetStatusColor(this FileItem fileItem)
        {
            switch (fileItem.FileStatus)
            {
                case FileStatus.Done:
                    return ColorEx.Primary;
            }
            return Color.Red;
        }

        public static bool GetRetryEnabled(this FileItem fileItem)
        {
            switch (fileItem.FileStatus)
            {
                case FileStatus.Done:
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Order matters: specific image types are tested before IsImage, so ".png" maps to "png"
        /// while ".gif" falls through to "image". Archive, email and unknown extensions give an
        /// empty string.
        /// </summary>
        private static string IconFromFileType(string fileType)
        {
            if (FileExtensions.IsPng(fileType))
                return "png";
            if (FileExtensions.IsJpg(fileType))
                return "jpg";
            if (FileExtensions.IsTiff(fileType))
                return "tiff";
            if (FileExtensions.IsBmp(fileType))
                return "bmp";
            if (FileExtensions.IsImage(fileType))
                return "image";
            if (FileExtensions.IsPdf(fileType))
                return "pdf";
            if (FileExtensions.IsWord(fileType))
                return "doc";
            if (FileExtensions.IsExcel(fileType))
                return "xls";
            if (FileExtensions.IsPowerPoint(fileType))
                return "ppt";
            if (FileExtensions.IsHtml(fileType))
                return "html";
            if (FileExtensions.IsText(fileType))
                return "txt";
            if (FileExtensions.IsXps(fileType))
                return "xps";
            return string.Empty;
        }
    }

    /// <summary>
    /// Plain bindable values for one list row. RenamePage receives one of these and uses its Id and
    /// FilePath.
    /// </summary>
    public class FileItemModel
    {
        public string Id { get; set; }
        public string Icon { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string ProgressStatus { get; set; }
        public Color ProgressStatusColor { get; set; }
        public string StatusIcon { get; set; }
        public Color StatusColor { get; set; }
        public bool RetryEnabled { get; set; }
    }
}
