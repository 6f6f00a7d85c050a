/*
 * Abstracts file storage behind folder and filename pairs: existence checks, text and byte reads
 * and writes, text appends, deletion, directory checks, creation and listing, and file creation
 * time.
 */
using System.Collections.Generic;

namespace Lanrovo.Mobile.Common.Interfaces
{
    public interface IFileHandler
    {
        bool FileExists(string folder, string filename);

        void WriteAllText(string folder, string filename, string content);

        void WriteAllBytes(string folder, string filename, byte[] content);

        void AppendAllText(string folder, string filename, string content);

        string ReadAllText(string folder, string filename);

        byte[] ReadAllBytes(string folder, string filename);

        void DeleteFile(string folder, string filename);

        /// <summary>
        /// Turns a URL and an extension into a filename for use with the other methods.
        /// </summary>
        string UrlToFilename(string url, string extension);

        /// <summary>
        /// With create set to true, callers can ask for the directory to be made as part of the
        /// same check.
        /// </summary>
        bool DirectoryExists(string directory, bool create = false);

        void CreateDirectory(string directory);

        string[] GetFileNames(string directory, string searchPattern);

        string[] GetDirectoryNames(string directory, string searchPattern);

        List<FileInfo> GetFileInfo(string directory);

        System.DateTime GetFileCreationDateTime(string folder, string filename);
    }
}
