/*
 * Lists one directory of a file store chosen by the navigation parameters and lets the user
 * browse, view, delete or email its files. Prepare copies the store type and directory from
 * Parameters, and Initialize resolves the file handler and fills Entries, so Prepare must come
 * before Initialize. Opening a subdirectory pushes a new instance of this view model for the
 * combined path, while opening a file passes its text to the text viewer. Entries is rebuilt from
 * the handler on load and after a delete, and is re-sorted in memory when the sort is toggled.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Framework.Enums.Mobile;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestFileManagerViewModel : TalvabexViewModel<TestFileManagerViewModel.Parameters>
{
    public class Parameters
    {
        public Parameters()
        {
            // Default target is the isolated store at its root; an empty directory is shown as
            // "Root".
            FileType = FileHandlerType.Isolated;
            CurrDir = "";
        }

        public FileHandlerType FileType { get; set; }
        
        public string CurrDir { get; set; }
    }
    
    [ObservableProperty]
    ObservableCollection<FileEntry> _entries;

    [ObservableProperty]
    FileEntry _selectedEntry;

    [ObservableProperty] 
    FileHandlerType _fileHandlerType;

    [ObservableProperty]
    string _currentDir = "";

    [ObservableProperty]
    string _directoryDisplay = "Root";

    [ObservableProperty]
    bool _sortEntriesAscending;

    /// <summary>
    /// HasData and HasNoData have no change notification of their own; PopulateSelected raises
    /// change for all properties after it rebuilds the list.
    /// </summary>
    public bool HasData => Entries.Count > 0;

    public bool HasNoData => Entries.Count < 1;

    IFileHandler _fileHandler;

    ITalvabexAppInfo _appInfo;

    const string EMAIL_ADDR = "qa.team@support.example";

    public TestFileManagerViewModel()
    {
        Entries = new ObservableCollection<FileEntry>();
        MakeThreadSafe(Entries);
        // The app info is resolved here, but the file handler is only resolved in Initialize.
        _appInfo = Utilities.ServiceHelper.GetService<ITalvabexAppInfo>();
        SortEntriesAscending = false;
    }

    public override void Prepare(Parameters parameter)
    {
        FileHandlerType = parameter.FileType;
        CurrentDir = parameter.CurrDir;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        _fileHandler = Utilities.ServiceHelper.GetService<IFileHandler>();
        PopulateSelected(CurrentDir);
    }

    [RelayCommand]
    protected void ClearDirectorySelected(string directory)
    {
        // The deletion runs only if the user confirms, and it removes files matching "*.*" in that
        // directory, not subdirectories. Entries is not reloaded afterwards.
        ShowConfirmationAlert("Delete", 
            $"Delete all files in {directory}?", "Ok", "Cancel", () =>
        {
            var files = _fileHandler?.GetFileNames(directory, "*.*");
            foreach (string file in files)
            {
                _fileHandler?.DeleteFile(directory, file);
            }
        });
    }

    [RelayCommand]
    protected void ItemSelected(FileEntry selectedEntry)
    {
        if (selectedEntry.Type == FileEntryType.Directory)
        {
            // The child page lists the entry under CurrentDir.
            var param = new Parameters {CurrDir = Path.Combine(CurrentDir, selectedEntry.Name), FileType = FileHandlerType};
            Navigate<TestFileManagerViewModel, Parameters>(param);
        }
        else if (selectedEntry.Type == FileEntryType.File)
        {
            // The viewer receives the header built by GetFileContent followed by the file text,
            // not only the raw contents.
            string contents = GetFileContent(selectedEntry);
            var param = new TestTextFileViewerViewModel.Parameters { FileContents = contents, FileName = selectedEntry.Name};
            Navigate<TestTextFileViewerViewModel, TestTextFileViewerViewModel.Parameters>(param);
        }
    }

    [RelayCommand]
    protected void PopulateSelected(string directory)
    {
        try
        {
            ShowProgress();
            // Only the display text uses the directory argument; the listing below always reads
            // CurrentDir.
            DirectoryDisplay = string.IsNullOrEmpty(directory) ? "Root" : directory;
            var directories = SortEntriesAscending ? 
                _fileHandler?.GetDirectoryNames(CurrentDir, "*.*")?.OrderBy(x => x) :
                _fileHandler?.GetDirectoryNames(CurrentDir, "*.*")?.OrderByDescending(x => x);

            // At most 500 file names are taken in the order the handler returns them, and only
            // those are sorted.
            var files = SortEntriesAscending ? 
                _fileHandler?.GetFileNames(CurrentDir, "*.*")?.Take(500)?.OrderBy(x => x) :
                _fileHandler?.GetFileNames(CurrentDir, "*.*")?.Take(500)?.OrderByDescending(x => x);

            // Directories are added before files, each group sorted separately by the current sort
            // direction.
            Entries.Clear();
            
            foreach (var directoryName in directories)
            {
                Entries.Add(new FileEntry {Type = FileEntryType.Directory, Name = directoryName});
            }

            foreach (var fileName in files)
            {
                Entries.Add(new FileEntry {Type = FileEntryType.File, Name = fileName});
            }
            
            RaiseAllPropertiesChanged();
        }
        catch (Exception e)
        {
            // A failure is logged, and Entries may be left cleared or partly filled; the finally
            // block still dismisses the progress indicator.
            MobileApp.Instance.LogException(e);
        }
        finally
        {
            DismissProgress();
        }
    }

    [RelayCommand]
    async Task EmailSupport(FileEntry entry)
    {
        try
        {
            var platform = GetPlatform();
            string message = GetFileContent(entry);
            var emailMessage = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
            {
                To = new List<string> { EMAIL_ADDR },
                Subject = $"Local file from {platform} app",
                Body = $"See Attached File",
            };

            // The same cache file name is written on every send, so each email overwrites the
            // previous attachment.
            string fileName = "Attachment.txt";
            string cacheDir = Microsoft.Maui.Storage.FileSystem.CacheDirectory;
            string path = Path.Combine(cacheDir, fileName);
            File.WriteAllText(path, message);
            emailMessage.Attachments.Add(new Microsoft.Maui.ApplicationModel.Communication.EmailAttachment(path));
            await Microsoft.Maui.ApplicationModel.Communication.Email.ComposeAsync(emailMessage);
        }
        catch (Microsoft.Maui.ApplicationModel.FeatureNotSupportedException _)
        {
            ShowAlert("Can't Send Email", "Could not find an email client or account on this device. Please add an email account to your devices default e-mail application.", "OK");
            MobileApp.Instance.LogException(_);
        }
        catch (Exception e)
        {
            HandleException(e, "Can't Send Email");
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand] 
    protected void DeleteItem(FileEntry entry)
    {
        try
        {
            // Only files can be deleted. After a confirmed delete, the list is reloaded from
            // CurrentDir.
            if (entry.Type == FileEntryType.File)
            {
                ShowConfirmationAlert("Delete", $"Delete file {entry.Name}?", "Ok", "Cancel", () =>
                {
                    _fileHandler?.DeleteFile(CurrentDir, entry.Name);
                    PopulateSelected(CurrentDir);
                });
            }
            else
            {
                ShowAlert("Delete Not Allowed", 
                    $"Only individual files are allowed to be deteled.",
                    "OK");
            }
        }
        catch (Exception e)
        {
            HandleException(e, "Can't Delete Item");
        }
    }

    [RelayCommand]
    protected void TogglEntrySort()
    {
        // The flag is flipped before sorting, so the new order follows the new direction. The flag
        // is also read by PopulateSelected on its next reload.
        SortEntriesAscending = !SortEntriesAscending;
        var newEntries = new ObservableCollection<FileEntry>();
        MakeThreadSafe(newEntries);
        if (SortEntriesAscending)
        {
            // Re-sorting by name mixes directories and files together, unlike PopulateSelected,
            // which keeps directories first. The files are not read again.
            newEntries.AddRange(Entries.OrderBy(x => x.Name));   
        }
        else
        {
            newEntries.AddRange(Entries.OrderByDescending(x => x.Name));   
        }

        Entries = null;
        // A new collection is assigned rather than the old one being reordered in place, so bound
        // views are notified through the generated property setter.
        Entries = newEntries;
    }

    string GetPlatform()
    {
        // The result is an empty string for any other platform or when no app info was resolved.
        string platform = _appInfo?.Platform switch
        {
            Framework.Enums.Mobile.Platform.iOS => "iOS",
            Framework.Enums.Mobile.Platform.Android => "Android",
            _ => string.Empty
        };

        return platform;
    }

    protected string GetFileContent(FileEntry entry)
    {
        string platform = GetPlatform();
                
        string osVersion = _appInfo?.OsVersion;
        string appVersion = _appInfo?.AppVersionDisplay;
        string allText = _fileHandler?.ReadAllText(CurrentDir, entry.Name);
                
        // With a null app info or file handler, the version or content fields come out empty while
        // the header layout stays the same.
        string message = $"\nApp Version: {appVersion} \n{platform} Version: {osVersion} \n\nDirectory: {CurrentDir} \nFile: {entry.Name} \nContent:\n{allText}";

        return message;
    }
}
