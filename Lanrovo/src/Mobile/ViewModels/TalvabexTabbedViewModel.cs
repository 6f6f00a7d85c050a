using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Screen view model made of tabs: TabViewModels holds one view model per tab in tab order and
    /// SelectedTab is the index of the tab shown.
    /// </summary>
    public abstract class TalvabexTabbedViewModel<TParameter> : TalvabexViewModel<TParameter>, ITalvabexTabbedViewModel
    {
        int _selectedTab;

        public ObservableCollection<TalvabexViewModel> TabViewModels { get; } = new ObservableCollection<TalvabexViewModel>();

        public int SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);
        }

        public void SyncSelectedTab(int selectedTab)
        {
            SelectedTab = selectedTab;
        }
    }
}
