/*
 * Abstracts platform file access: a PCLStorage root folder, plus opening, sending and
 * modification-time lookup by path.
 */
namespace Micro.Galvevia.Interfaces
{
    using PCLStorage;
    using System;

    public interface IFileService
    {
        IFolder RootFolder { get; }

        void OpenFile(string filePath, bool useDefaultApp = true);

        void SendFile(string filePath, bool useDefaultApp = true);

        DateTime GetLastModified(string filePath);
    }
}
