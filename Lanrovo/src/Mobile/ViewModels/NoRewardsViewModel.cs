using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shown instead of "Your Rewards" to a member who has redeemed nothing yet; it points to the
/// rewards they can redeem.
/// </summary>
public partial class NoRewardsViewModel : TalvabexViewModel
{
    public NoRewardsViewModel()
    {
        Title = "Your Rewards";
    }

    public string Message => "You don't have any rewards yet. Redeem your points for rewards and they will show here until you use them.";

    [RelayCommand]
    async Task BrowseRewards()
    {
        await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(new LoyaltyRewardsViewModel.Parameters { Mode = Mode.AvailableRewards });
        await Close();
    }
}
