/*
 * Shows a customer's loyalty points history, loading it in pages of 20 transactions. The
 * constructor takes the total-points text from the dashboard view model and creates an empty
 * transaction list. Initialize and the load-more command both call LoadMorePointsHistory. That
 * method fetches the points summary again on every call, then asks for the next page, using the
 * current list length as the offset. RefreshPointsHistory empties the list first, so the next
 * request starts again at offset zero.
 */
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsHistoryPointsViewModel : TalvabexViewModel
{
    /// <summary>
    /// Page size for each history request; a returned page this size is read as a sign that more
    /// pages may follow.
    /// </summary>
    private const int PagingCount = 20;
    private readonly ILoyaltyClient _loyaltyClient;
    
    [ObservableProperty]
    bool _showPointsTemplate;

    [ObservableProperty]
    bool _showPointsInformationPanel;

    [ObservableProperty]
    string _totalPoints;

    [ObservableProperty]
    ObservableRangeCollection<LoyaltyTransactionViewModel> _pointTransactions;
    
    [ObservableProperty]
    bool _moreTransactions;

    [ObservableProperty]
    bool _rulesVisible;
    
    [ObservableProperty]
    PointsSummary _pointSummary;
    
    [ObservableProperty]
    List<string> _rules;

    [ObservableProperty]
    bool _loadMoreItemsAvailable;
    
    [ObservableProperty]
    bool _loyaltyShowTransactions;
    
    [ObservableProperty]
    bool _showPendingPoints;

    [ObservableProperty]
    bool _showExpiringPoints;

    public MovieRewardsHistoryPointsViewModel(bool visible)
    {
        _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
        
        Title = "Points";
        
        // Null when no dashboard view model is returned or its points value is null, which leaves
        // TotalPoints empty.
        var pointsAvailable = ServiceHelper.GetService<AccountDashboardViewModel>()?.PointsAvailable;
        
        ShowPointsTemplate = visible;
        ShowPointsInformationPanel = false;
        TotalPoints = pointsAvailable is not null ? $"You have {pointsAvailable} points" : string.Empty;

        PointTransactions = new ObservableRangeCollection<LoyaltyTransactionViewModel>();
        MakeThreadSafe(PointTransactions);
        
        // Starts true so that loading is offered before any page has been seen.
        LoadMoreItemsAvailable = true;
    }

    [RelayCommand]
    private void TogglePointsInformationPanel()
    {
        ShowPointsInformationPanel = !ShowPointsInformationPanel;
    }

    [RelayCommand]
    private async Task LoadMorePointsData()
    {
        await LoadMorePointsHistory();
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        await LoadMorePointsHistory();
    }

    public async Task LoadMorePointsHistory()
    {
        try
        {
            IsBusy = true;
            
            // A missing account or customer becomes 0, which skips all loading; IsBusy is still
            // cleared in finally.
            var customerId = Account.Instance?.Customer?.Id ?? 0;
            if (customerId > 0)
            {
                // The summary is fetched again on every page load, so the pending, expiring and
                // rules values follow the latest call.
                var pointsSummaryData = await _loyaltyClient.GetPointSummary(customerId);
                PointSummary = pointsSummaryData.Data;
                
                ShowPendingPoints = true;
                if (PointSummary.PendingPoints == 0)
                {
                    ShowPendingPoints = false;
                }
            
                ShowExpiringPoints = true;
                if (PointSummary.ExpiringPoints == 0)
                {
                    ShowExpiringPoints = false;
                }
            
                LoyaltyShowTransactions = true;
                // The transactions section stays visible if either amount is nonzero; for example,
                // pending 0 and expiring 5 keep it true.
                if (!ShowPendingPoints && !ShowExpiringPoints)
                {
                    LoyaltyShowTransactions = false;
                }
                
                Rules = PointSummary.Rules;
                RulesVisible = Rules.Count > 0;
                
                // The offset is the count already loaded, so with 40 items in the list this asks
                // for items from 40 onward, 20 at most.
                var pointHistoryMini = await _loyaltyClient.GetPointsHistoryMinified(customerId, PointTransactions.Count, PagingCount, true);
                
                if (pointHistoryMini?.Data is not null)
                {
                    if (pointHistoryMini.Data.LoyaltyTransactions is not null && pointHistoryMini.Data.LoyaltyTransactions.Count > 0)
                    {
                        PointTransactions.AddRange(pointHistoryMini.Data.LoyaltyTransactions.Select(x =>
                        {
                            return new LoyaltyTransactionViewModel(x);
                        }));

                        // A full page of 20 sets both flags true, and a page of 7 sets both false;
                        // only LoadMoreItemsAvailable also stays true for a page larger than 20.
                        MoreTransactions = pointHistoryMini.Data.LoyaltyTransactions.Count == PagingCount;
                        LoadMoreItemsAvailable = pointHistoryMini.Data.LoyaltyTransactions.Count >= PagingCount;
                    }
                    else
                    {
                        // An empty or null transaction list ends paging, while IsInitialized is
                        // still set below.
                        LoadMoreItemsAvailable = false;
                    }

                    // Set only when the response carried data; a null response leaves
                    // IsInitialized as it was.
                    IsInitialized = true;
                }
            }
        }
        catch (Exception ex)
        {
            // A failure in either request shows an alert, and any pages already added stay in the
            // list.
            HandleException(ex, "Error Loading Point History",
                handleExceptionType: HandleExceptionType.ShowAlert);
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task RefreshPointsHistory()
    {
        LoadMoreItemsAvailable = false;
        // Emptying the list resets the next request's offset to zero; the first page then sets
        // LoadMoreItemsAvailable again.
        PointTransactions.Clear();
        await LoadMorePointsHistory();
    }
}
