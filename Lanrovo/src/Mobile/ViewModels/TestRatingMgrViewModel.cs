using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shows the rating manager's counters and dates and raises the events it counts, so its
/// decision to ask for a rating can be tried by hand.
/// </summary>
public partial class TestRatingMgrViewModel : TalvabexViewModel
{
    public IRatingMgr RatingMgr { get; }

    public TestRatingMgrViewModel(IRatingMgr ratingMgr)
    {
        RatingMgr = ratingMgr;
        Title = "Rating Manager";
    }

    [RelayCommand]
    void ResetData()
    {
        RatingMgr.ResetData();
        RefreshRatingMgr();
    }

    [RelayCommand]
    void AppLaunched()
    {
        RatingMgr.AppLaunched();
        RefreshRatingMgr();
    }

    [RelayCommand]
    async Task PurchaseComplete()
    {
        await RatingMgr.PurchaseComplete();
        RefreshRatingMgr();
    }

    [RelayCommand]
    async Task RedemptionComplete()
    {
        await RatingMgr.RedemptionComplete();
        RefreshRatingMgr();
    }

    // The manager raises no change notices, so the page is told to read all its values again.
    void RefreshRatingMgr() => OnPropertyChanged(nameof(RatingMgr));
}
