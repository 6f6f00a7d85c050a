using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using static Lanrovo.Mobile.ViewModels.BasicWebViewModel;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Progress toward the next membership tier, in two lanes the member switches between: tickets
/// (tab 1) and visits (tab 2). Pending tickets or visits count on the arc but not as done.
/// </summary>
public partial class MovieRewardsTierProgressViewModel : TalvabexViewModel
{
    readonly SubscriptionTier _tier;
    int _selectedTab = 1;

    public MovieRewardsTierProgressViewModel(SubscriptionTier tier)
    {
        _tier = tier ?? new SubscriptionTier();
        Benefits = new Benefits { Title = _tier.SubscriptionTierBenefitsHeader, CurrentSubscriptionBenefits = _tier.SubscriptionTierBenefits };
    }

    /// <summary>
    /// 1 for the tickets lane, anything else for the visits lane.
    /// </summary>
    public int SelectedTab
    {
        get => _selectedTab;
        set
        {
            _selectedTab = value;
            RaiseAllPropertiesChanged();
        }
    }

    bool Tickets => SelectedTab == 1;
    int Threshold => Tickets ? _tier.TicketsThreshold : _tier.VisitsThreshold;
    int Done => Tickets ? _tier.TicketsCurrentProgressCount : _tier.VisitsCurrentProgressCount;
    int Pending => Tickets ? _tier.TicketsPendingCount : _tier.VisitsPendingCount;

    public string ViewHeader => _tier.SubscriptionTierHeader;
    public string Lane1TabTitle => "Tickets";
    public string Lane2TabTitle => "Visits";
    public int RemainingItemsCount => Math.Max(0, Threshold - Done);
    public string RemainingText => Tickets ? _tier.TicketsRemainingStatusMessage : _tier.VisitsRemainingStatusMessage;
    public string TotalItemsRequired => $"{Done} of {Threshold} {(Tickets ? "tickets" : "visits")}";
    public string TierPendingMessage => Tickets ? _tier.TicketsPendingMessage : _tier.VisitsPendingMessage;
    public bool ShowTierPendingMessage => Pending > 0 && !string.IsNullOrWhiteSpace(TierPendingMessage);

    /// <summary>
    /// Share of the lane done, 0 to 1; PendingProgress also counts what is pending.
    /// </summary>
    public double CurrentProgress => Threshold > 0 ? Math.Min(1d, (double)Done / Threshold) : 0d;
    public double PendingProgress => Threshold > 0 ? Math.Min(1d, (double)(Done + Pending) / Threshold) : 0d;

    public Benefits Benefits { get; }

    public string ViewDetailsText => "View Details";
    public bool ShowTierProgressWebView => MobileApp.Instance.Settings?.EnableTierProgressWebView == true;
    public string CTA_Text => "Learn More about Movie Club Platinum";

    [RelayCommand]
    async Task ViewDetails()
    {
        await Navigate<MovieRewardsTierProgressWebViewModel, MovieRewardsTierProgressWebViewModel.Parameters>(
            new MovieRewardsTierProgressWebViewModel.Parameters { SelectedTab = Tickets ? 1 : 2 }, true);
    }

    [RelayCommand]
    async Task LearnMore()
    {
        await Navigate<BasicWebViewModel, Parameters>(new Parameters { WebUrl = MobileApp.Instance.Settings.McpMoreInfoURL }, isPopup: true);
    }
}
