/*
 * Turns the file list stored as JSON in Settings.FileList into display rows and replaces the bound
 * Items with them. The rows are built on a worker thread while IsBusy is held. It also passes
 * conversion and compression requests straight to the service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Models;
using MvvmHelpers;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.IO;

namespace Micro.Galvevia.ViewModels
{
    public class MainViewModel : BaseNavigationViewModel
    {
        public ObservableRangeCollection<FileItemModel> Items { get; } = new ObservableRangeCollection<FileItemModel>();

        private readonly ICommand _loadFileItemCommand;

        public ICommand LoadFileItemCommand
        {
            get
            {
                // No value is ever assigned to the backing field, so every read of the property
                // creates a new Command. Its can-execute test is CanExcecuteLoadFileItemCommand.
                return _loadFileItemCommand ?? new Command(async () => await ExecuteLoadFileItemCommand(), CanExcecuteLoadFileItemCommand);
            }
        }

        public bool CanExcecuteLoadFileItemCommand()
        {
            return IsNotBusy;
        }

        public async Task ExecuteLoadFileItemCommand()
        {
            // Setting IsBusy makes IsNotBusy false, so the command's can-execute test refuses
            // another load while this one runs.
            IsBusy = true;

            try
            {
                // The rows are built on a worker thread; the bound list changes on the caller's thread.
                var items = await Task.Run(() =>
                {
                    var fileList = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);

                    // FileName uses the output name when it is not null, otherwise the input name,
                    // with the extension removed. For example, FileName "report.docx" with no
                    // output gives "report".
                    return fileList.Select(p => new FileItemModel
                    {
                        Id = p.Id,
                        FileName = Path.GetFileNameWithoutExtension(p.OutputFileName ?? p.FileName),
                        FilePath = p.OutputFilePath,
                        Icon = p.GetOutputIcon(),
                        ProgressStatus = p.GetProgressStatus(),
                        ProgressStatusColor = p.GetProgressStatusColor(),
                        StatusIcon = p.GetStatusIcon(),
                        StatusColor = p.GetStatusColor(),
                        RetryEnabled = p.GetRetryEnabled()
                    }).ToList();
                });

                Items.ReplaceRange(items);
            }
            finally
            {
                // In the finally block, so IsBusy is cleared even when deserializing or building
                // the rows throws.
                IsBusy = false;
            }
        }

        public MainViewModel()
        {
        }

        /// <summary>
        /// Returns the service's string result unchanged; no handling is added here.
        /// </summary>
        public async Task<string> ConvertFile(string fileName, string outputType)
        {
            return await _microService.ConvertFile(fileName, outputType);
        }

        public async Task<string> CompressFile(string fileName)
        {
            return await _microService.CompressFile(fileName);
        }
    }
}
