using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Rewards-tab panel with the member's movie-club credits and the date of the next one.
/// </summary>
public partial class SubscriptionCreditInfoViewModel : TalvabexViewModel
{
    public SubscriptionCreditInfoViewModel(SubscriptionsMainViewModel subscriptionsMainVM, ICommand tryAgainCommand)
    {
        SubscriptionsMainVM = subscriptionsMainVM;
        TryAgainCommand = tryAgainCommand;
        ShowTryAgain = subscriptionsMainVM?.ShowTryAgain ?? false;
    }

    public SubscriptionsMainViewModel SubscriptionsMainVM { get; }

    private int CreditsCount => Account.Instance?.AccountSummary?.CreditsCount ?? 0;

    public string CreditsText => CreditsCount == 1 ? "1 Credit Available" : $"{CreditsCount} Credits Available";

    /// <summary>
    /// New credits only arrive for an active membership with no pause scheduled.
    /// </summary>
    public bool ShowNextCredit => Account.Instance?.CustomerAcctStatus is { IsActive: true, HasPendingPause: false }
        && !string.IsNullOrEmpty(SubscriptionsMainVM?.NextCreditDateFormatted);

    public string NextCreditText => $"Next credit arrives {SubscriptionsMainVM?.NextCreditDateFormatted}";

    [RelayCommand]
    private Task ShowCreditHistory()
        => Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(new(DefaultPanel.Credits));
}
