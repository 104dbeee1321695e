// Stand-in for Xamarin.Plugin.FilePicker (not served by any registry here): the device's picker.
// It prints a prompt and takes the chosen file's path from standard input; an empty line or the
// end of input cancels.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}

namespace Plugin.FilePicker
{
    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        public Task<FileData> PickFile(string[] allowedTypes)
        {
            Console.WriteLine($"pick a file ({string.Join(", ", allowedTypes)}):");
            var path = Console.ReadLine();
            if (string.IsNullOrEmpty(path))
            {
                return Task.FromResult<FileData>(null);
            }
            path = Path.GetFullPath(path);
            return Task.FromResult(new FileData { FileName = Path.GetFileName(path), FilePath = path });
        }
    }
}
