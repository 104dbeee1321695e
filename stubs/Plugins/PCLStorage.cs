// Stand-in for PCLStorage (not served by any registry here): real System.IO work on this machine;
// LocalStorage is the files folder under the device storage.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists
    }

    public enum FileAccess
    {
        ReadAndWrite
    }

    public interface IFile
    {
        string Name { get; }

        string Path { get; }

        Task DeleteAsync();

        Task<Stream> OpenAsync(FileAccess fileAccess);

        Task MoveAsync(string newPath);
    }

    public interface IFolder
    {
        Task<IList<IFile>> GetFilesAsync();

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);

        Task<ExistenceCheckResult> CheckExistsAsync(string name);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }

        Task<IFile> GetFileFromPathAsync(string path);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new FileSystemImplementation();
    }

    internal class FileSystemImplementation : IFileSystem
    {
        public IFolder LocalStorage => new FileSystemFolder(System.IO.Path.Combine(DeviceStorage.Root, "files"));

        public Task<IFile> GetFileFromPathAsync(string path)
        {
            return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(path) : null);
        }
    }

    internal class FileSystemFolder : IFolder
    {
        private readonly string _path;

        public FileSystemFolder(string path)
        {
            _path = path;
            Directory.CreateDirectory(path);
        }

        public Task<IList<IFile>> GetFilesAsync()
        {
            return Task.FromResult<IList<IFile>>(Directory.GetFiles(_path).Select(p => (IFile)new FileSystemFile(p)).ToList());
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(_path, desiredName);
            for (var i = 2; File.Exists(path); i++)
            {
                path = System.IO.Path.Combine(_path, $"{System.IO.Path.GetFileNameWithoutExtension(desiredName)} ({i}){System.IO.Path.GetExtension(desiredName)}");
            }
            File.Create(path).Dispose();
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            return Task.FromResult(File.Exists(System.IO.Path.Combine(_path, name)) ? ExistenceCheckResult.FileExists : ExistenceCheckResult.NotFound);
        }
    }

    internal class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; private set; }

        public Task DeleteAsync()
        {
            // File.Delete does nothing when the file is already gone, while PCLStorage's
            // DeleteAsync throws a FileNotFoundException then.
            File.Delete(Path);
            return Task.CompletedTask;
        }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            return Task.FromResult<Stream>(File.Open(Path, FileMode.Open, System.IO.FileAccess.ReadWrite));
        }

        public Task MoveAsync(string newPath)
        {
            // File.Move throws when a file already exists at newPath, while PCLStorage's MoveAsync
            // replaces an existing file by default.
            File.Move(Path, newPath);
            Path = newPath;
            return Task.CompletedTask;
        }
    }
}
