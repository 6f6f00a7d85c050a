/*
 * View model that holds its tabs' view models and the selected tab index, which SyncSelectedTab
 * also takes.
 */
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels
{
    public interface ITalvabexTabbedViewModel : ITalvabexViewModel
    {
        ObservableCollection<TalvabexViewModel> TabViewModels { get; }

        int SelectedTab { get; set; }

        void SyncSelectedTab(int selectedTab);
    }
}
