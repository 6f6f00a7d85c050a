using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Lanrovo.Mobile.Common.Interfaces;
using FileInfo = Lanrovo.Mobile.Common.Interfaces.FileInfo;

namespace Lanrovo.Mobile.Services;

/// <summary>
/// File-system implementation of both handler interfaces. Relative folders resolve against the
/// process's current directory, not isolated storage, so files written here are not visible to
/// MobileFileHandler.
/// </summary>
public class LocalFileHandler : ILocalFileHandler, IFileHandler
{
    public bool FileExists(string folder, string filename) => File.Exists(Path.Combine(folder, filename));

    ///
    /// Write the given content to the specified file, overwriting it if it already exists.
    ///
    public void WriteAllText(string folder, string filename, string content)
    {
        File.WriteAllText(Path.Combine(folder, filename), content);
    }

    ///
    /// Write the given content to the specified file, overwriting it if it already exists.
    ///
    public void WriteAllBytes(string folder, string filename, byte[] content)
    {
        File.WriteAllBytes(Path.Combine(folder, filename), content);
    }

    ///
    /// Append the given content to the end of the specicified file.
    ///
    public void AppendAllText(string folder, string filename, string content)
    {
        // Only appends from this instance are serialized. WriteAllText and WriteAllBytes take no
        // lock and can interleave with an append on the same file.
        lock (writeLock)
        {
            File.AppendAllText(Path.Combine(folder, filename), content);
        }
    }

    ///
    /// Read the entire text of the specified file and return it as a string.
    ///
    public string ReadAllText(string folder, string filename) => File.ReadAllText(Path.Combine(folder, filename));

    public byte[] ReadAllBytes(string folder, string filename) => File.ReadAllBytes(Path.Combine(folder, filename));

    ///
    /// Delete the specified file if it exists.
    ///
    public void DeleteFile(string folder, string filename)
    {
        if (File.Exists(Path.Combine(folder, filename)))
        {
            File.Delete(Path.Combine(folder, filename));
        }
    }


    ///
    /// Convert a url to a lower case filename, replacing slashes and colons with underscores.
    ///
    public string UrlToFilename(string url, string extension) => $"{url.Replace("/", "_").Replace(":", "_").ToLower()}.{extension}";

    ///
    /// Returns true if the specified directory exists, optionally creates it if it doesn't exist.
    ///
    public bool DirectoryExists(string directory, bool create = false)
    {
        if (Directory.Exists(directory))
        {
            return true;
        }

        // With create set, this returns true once the directory has been created, so callers
        // cannot tell whether it already existed.
        if (create)
        {
            Directory.CreateDirectory(directory);
            return true;
        }
        else
        {
            return false;
        }
    }

    ///
    /// Creates the specified directory (and any intermediate subdirectories).
    ///
    public void CreateDirectory(string directory)
    {
        
        Directory.CreateDirectory(directory);
    }

    ///
    /// Returns the filenames of the files in the specified directory which match the search pattern.
    /// Search pattern is file glob.
    ///
    public string[] GetFileNames(string directory, string searchPattern) => Array.ConvertAll(Directory.GetFiles(directory, searchPattern), f => Path.GetFileName(f));

    public string[] GetDirectoryNames(string directory, string searchPattern) => Array.ConvertAll(Directory.GetDirectories(directory, searchPattern), d => Path.GetFileName(d));

    public List<FileInfo> GetFileInfo(string directory) => throw new NotImplementedException("Not completely implemented...");

    /// <summary>
    /// The creation time is returned in UTC, matching MobileFileHandler.
    /// </summary>
    public DateTime GetFileCreationDateTime(string folder, string filename) => File.GetCreationTimeUtc(Path.Combine(folder, filename));

    private readonly object writeLock = new object();
}
