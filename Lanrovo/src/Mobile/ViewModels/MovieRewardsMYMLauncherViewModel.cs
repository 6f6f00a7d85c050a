/*
 * Offers one command that navigates to the membership management screen and holds no state.
 */
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsMYMLauncherViewModel : TalvabexViewModel
{

    public MovieRewardsMYMLauncherViewModel() { }

    [RelayCommand]
    async Task ShowManageYourMembership()
    {
        await Navigate<MembershipManagementViewModel>(true);
    }
}
