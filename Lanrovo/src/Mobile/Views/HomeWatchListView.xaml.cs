using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Watch list panel of the home tab.
/// </summary>
public partial class HomeWatchListView : TalvabexContentView<HomeWatchListViewModel>
{
    public HomeWatchListView()
    {
        InitializeComponent();
    }
}
