namespace Lanrovo.Mobile.Views;

/// <summary>
/// Page for testing file manager
/// </summary>
public partial class TestFileManagerPage : TalvabexContentPage<ViewModels.TestFileManagerViewModel>
{
    /// <summary>
    /// Constructor
    /// </summary>
    public TestFileManagerPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Event handler for email file context menu
    /// </summary>
    public void OnEmailFile(object? sender, EventArgs e)
    {
        // SwipeItem derives from MenuItem, so this cast matches the swipe actions; any other
        // sender or a non-FileEntry parameter is silently ignored.
        if (sender is MenuItem menuItem && menuItem.CommandParameter is ViewModels.FileEntry item)
        {
            // Folders are refused here, before the command runs, so EmailSupportCommand only ever
            // receives files from this handler.
            if (item.Type == ViewModels.FileEntryType.File)
            {
                ViewModel.EmailSupportCommand.Execute(item);
            }
            else
            {
                ViewModel.ShowToast("Can not email folder.");
            }
        }
    }

    /// <summary>
    /// Event handler for delete context menu
    /// </summary>
    public void OnDeleteItem(object? sender, EventArgs e)
    {
        if (sender is MenuItem menuItem && menuItem.CommandParameter is ViewModels.FileEntry item)
        {
            // Only files reach DeleteItemCommand; folders and any other entry type get a toast
            // naming the type instead.
            if (item.Type == ViewModels.FileEntryType.File)
            {
                ViewModel.DeleteItemCommand.Execute(item);
            }
            else
            {
                ViewModel.ShowToast($"Can not delete item of type {item.Type}");
            }
        }
    }
}
