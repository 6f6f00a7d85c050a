/*
 * Pairs an entry's name with its FileEntryType as a plain settable record.
 */
namespace Lanrovo.Mobile.ViewModels;

public class FileEntry
{
    public FileEntryType Type { get; set; }

    public string Name { get; set; }
}
