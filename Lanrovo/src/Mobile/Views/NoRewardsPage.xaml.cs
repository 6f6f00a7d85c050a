/*
 * Code-behind that only loads the page's markup; the page binds to NoRewardsViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class NoRewardsPage : TalvabexContentPage<NoRewardsViewModel>
{
    public NoRewardsPage()
    {
        InitializeComponent();
    }
}
