using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// The web view page of a hosted reward (its LinkUrl), opened from the reward's confirmation.
/// </summary>
public class LoyaltyHostedRewardWebviewPage : TalvabexWebViewPage<LoyaltyHostedRewardWebviewViewModel>
{
}
