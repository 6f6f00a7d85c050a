/*
 * Implements the file-handler interface on top of the application's isolated storage, so every
 * path resolves inside the per-user, per-application store rather than the device file system.
 * Each method opens its own store with GetUserStoreForApplication and disposes it before
 * returning. No store handle is kept between calls, so callers need no setup and no call order.
 * Paths are built by combining a folder with a filename. Writes create or truncate, appends go
 * through one instance-wide lock, and reads open the file read-only. GetFileInfo builds on
 * GetFileNames and then opens each listed file to read its size.
 */
using Lanrovo.Mobile.Common.Interfaces;
using System.IO.IsolatedStorage;
using FileInfo = Lanrovo.Mobile.Common.Interfaces.FileInfo;

namespace Lanrovo.Mobile.Services;

public class MobileFileHandler : IFileHandler
{
    /// <summary>
    /// Serialises AppendAllText calls on this instance so two appends to the same file cannot
    /// interleave their text; WriteAllText and WriteAllBytes do not take it.
    /// </summary>
    readonly object writeLock = new object();

    public bool FileExists(string folder, string filename)
    {
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // Folder and filename are joined with the platform separator, so ("data",
            // "ratingdata.json") checks data/ratingdata.json relative to the store root.
            return isolatedStorage.FileExists(Path.Combine(folder, filename));
        }
    }

    ///
    /// Write the given content to the specified file, overwriting it if it already exists.
    ///
    public void WriteAllText(string folder, string filename, string content)
    {
        // The nested usings dispose writer, stream and store in reverse order; FileMode.Create
        // truncates an existing file to zero length, which gives the overwrite behaviour.
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = isolatedStorage.OpenFile(Path.Combine(folder, filename), FileMode.Create, FileAccess.Write))
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(content);
                    // Pushes buffered characters into the isolated stream before the using blocks
                    // start closing it.
                    writer.Flush(); 
                }
    }

    ///
    /// Write the given content to the specified file, overwriting it if it already exists.
    ///
    public void WriteAllBytes(string folder, string filename, byte[] content)
    {
        // FileMode.Create replaces any existing file; a zero-length array leaves an empty file,
        // and a null array throws at content.Length.
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = isolatedStorage.OpenFile(Path.Combine(folder, filename), FileMode.Create, FileAccess.Write))
            {
                stream.Write(content, 0, content.Length);
                stream.Close();
            }
    }

    ///
    /// Append the given content to the end of the specicified file.
    ///
    public void AppendAllText(string folder, string filename, string content)
    {
        // The lock covers the whole open-write-close sequence, so a second caller waits until the
        // first append is flushed and its file closed.
        lock (writeLock)
        {
            // FileMode.Append creates the file if it is missing and positions the stream at its
            // end, so each call adds text after what earlier calls wrote.
            using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                using (IsolatedStorageFileStream stream = isolatedStorage.OpenFile(Path.Combine(folder, filename), FileMode.Append, FileAccess.Write))
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(content);
                        writer.Flush(); 
                    }
        }
    }

    ///
    /// Read the entire text of the specified file and return it as a string.
    ///
    public string ReadAllText(string folder, string filename)
    {
        // FileMode.Open throws when the file is absent, so callers that expect it may be missing
        // check FileExists first, as the rating manager's restore step does.
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = isolatedStorage.OpenFile(Path.Combine(folder, filename), FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(stream))
            {
                // StreamReader honours a byte-order mark and otherwise decodes UTF-8, matching the
                // StreamWriter default used by WriteAllText.
                return reader.ReadToEnd();
            }
    }

    public byte[] ReadAllBytes(string folder, string filename)
    {
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream isoStream = isolatedStorage.OpenFile(Path.Combine(folder, filename), FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized from the stream length, so the whole file is requested in a
                // single Read call.
                byte[] content = new byte[isoStream.Length];
                isoStream.Read(content, 0, content.Length);
                isoStream.Close();
                return content;
            }
    }

    ///
    /// Delete the specified file if it exists.
    ///
    public void DeleteFile(string folder, string filename)
    {
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // The path is combined once and used for both the existence check and the delete; a
            // missing file is ignored rather than raising an error.
            string path = Path.Combine(folder, filename);
            if (isolatedStorage.FileExists(path))
            {
                isolatedStorage.DeleteFile(path);
            }
        }
    }


    ///
    /// Convert a url to a lower case filename, replacing slashes, colons and query characters with underscores.
    ///
    public string UrlToFilename(string url, string extension) => $"{url.Replace("/", "_").Replace(":", "_").Replace("?", "_").Replace("&", "_").Replace("=", "_").ToLower()}.{extension}";

    ///
    /// Returns true if the specified directory exists, optionally creates it if it doesn't exist.
    ///
    public bool DirectoryExists(string directory, bool create = false)
    {
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // An existing directory returns true straight away, even when create is set, so
            // nothing is recreated.
            if (isolatedStorage.DirectoryExists(directory))
            {
                return true;
            }

            if (create)
            {
                // With create set, a missing directory is made and true is returned as if it had
                // existed; without it the method only reports false.
                isolatedStorage.CreateDirectory(directory);
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    ///
    /// Creates the specified directory (and any intermediate subdirectories).
    ///
    public void CreateDirectory(string directory)
    {
        using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            isolatedStorage.CreateDirectory(directory);
        }
    }

    ///
    /// Returns the filenames of the files in the specified directory which match the search pattern.
    /// Search pattern is file glob.
    ///
    public string[] GetFileNames(string directory, string searchPattern)
    {
        using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            return isoStorage.GetFileNames(Path.Combine(directory, searchPattern));
        }
    }

    public string[] GetDirectoryNames(string directory, string searchPattern)
    {
        using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // Same combined-pattern form as GetFileNames, listing subdirectory names instead of
            // files.
            return isoStorage.GetDirectoryNames(Path.Combine(directory, searchPattern));
        }
    }

    /// <summary>
    /// Lists every file through the "*.*" pattern, then for each name reads its creation time and
    /// opens the file to take its length.
    /// </summary>
    public List<FileInfo> GetFileInfo(string directory)
    {
        var list = new List<FileInfo>();

        var files = GetFileNames(directory, "*.*");
        FileInfo info = new FileInfo();
        foreach (string filename in files)
        {
            using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                info.Filename = filename;
                info.CreationDate = isoStorage.GetCreationTime(Path.Combine(directory, filename));
                // Opening the file read-only is how the size is obtained, since the store's
                // listing yields names only.
                using (IsolatedStorageFileStream isoStream = isoStorage.OpenFile(Path.Combine(directory, filename), FileMode.Open, FileAccess.Read))
                {
                    info.Length = isoStream.Length;
                    list.Add(info);
                }
            }
        }
        return list;
    }
    public DateTime GetFileCreationDateTime(string folder, string filename)
    {
        using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
        {
            if (isoStorage != null)
            {
                // GetCreationTime returns a DateTimeOffset; UtcDateTime converts it so callers get
                // a UTC value comparable across time zones.
                var offset = isoStorage.GetCreationTime(Path.Combine(folder, filename));
                return offset.UtcDateTime;
            }
            else
            {
                return DateTime.MinValue;
            }
        }
    }
}
