/*
 * Code-behind for a page built on TalvabexContentPage typed with OfflineViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class OfflinePage : TalvabexContentPage<OfflineViewModel>
{
    public OfflinePage()
    {
        // Builds the controls declared in the matching XAML markup.
        InitializeComponent();
    }
}
