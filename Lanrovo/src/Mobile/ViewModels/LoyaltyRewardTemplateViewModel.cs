using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One rewards section of the rewards tab, over the data the shared loyalty view model loaded:
/// the rewards available to redeem (Featured) or the member's redeemed rewards (Redeemed).
/// </summary>
public class LoyaltyRewardTemplateViewModel : TalvabexViewModel
{
    readonly LoyaltyMainMiniViewModel _loyalty;
    readonly LoyaltyRewardType _type;

    public LoyaltyRewardTemplateViewModel(LoyaltyMainMiniViewModel loyalty, ICommand tryAgainCommand, LoyaltyRewardType type)
    {
        _loyalty = loyalty;
        _type = type;
        TryAgainCommand = tryAgainCommand;
        ShowTryAgain = loyalty.ShowTryAgain;
        _loyalty.PropertyChanged += Loyalty_PropertyChanged;
    }

    bool Featured => _type == LoyaltyRewardType.Featured;

    public string SectionTitle => Featured ? "Available Rewards" : "Your Rewards";
    public string ViewAllLinkText => "View All";

    public ObservableCollection<LoyaltyCustomerRewardMiniViewModel> RewardViewModels => Featured ? _loyalty.AvailableRewardsVM : _loyalty.RedeemedRewardsVM;

    public bool ShowNoRewardsText => Featured ? _loyalty.ShowNoFeaturedRewardsText : _loyalty.ShowNoYourRewardsText;
    public string NoRewardsText => Featured ? _loyalty.NoFeaturedRewardsText : _loyalty.NoYourRewardsText;

    /// <summary>
    /// Takes the tapped LoyaltyCustomerRewardMiniViewModel and opens that reward.
    /// </summary>
    public ICommand RewardSelectedCommand => Featured ? _loyalty.AvailableRewardSelectedCommand : _loyalty.RedeemedRewardSelectedCommand;
    public ICommand ViewAllSelectedCommand => Featured ? _loyalty.ViewAllAvailableSelectedCommand : _loyalty.ViewAllRedeemedSelectedCommand;

    void Loyalty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ShowTryAgain = _loyalty.ShowTryAgain;
        RaiseAllPropertiesChanged();
    }

    public override void Stop()
    {
        _loyalty.PropertyChanged -= Loyalty_PropertyChanged;
        base.Stop();
    }
}
