/*
 * Loads up to 200 available or redeemed rewards for the signed-in customer, depending on the mode
 * given to Prepare, and splits them into one tab per category. GetData rebuilds Categories and
 * CategorizedRewards in the same loop, so tab index i and its reward list stay paired, and it
 * resets the selection to the first tab. A RewardRedeemedMessage only sets HasPendingUpdate;
 * GetData clears the flag when it runs. Tapping a reward opens it, marked as redeemed when the
 * screen is in RedeemedRewards mode.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Every reward available to redeem, or every reward the member redeemed, one tab per category
/// with "ALL" first. A redemption elsewhere marks the list stale; the page reloads it on return.
/// </summary>
public partial class LoyaltyRewardsViewModel : TalvabexViewModel<LoyaltyRewardsViewModel.Parameters>, ICloseOnSignOut
{
    /// <summary>
    /// Result cap sent with each request; the tabs only show what one call returns.
    /// </summary>
    const int RESULT_COUNT = 200;
    /// <summary>
    /// Passed to ShowCustomerReward as the screen the reward was opened from.
    /// </summary>
    const string INVOKED_FROM = "All Rewards";
    readonly ILoyaltyClient _loyaltyClient;
    Mode _mode = Mode.AvailableRewards;

    [ObservableProperty] int _selectedTab;

    public LoyaltyRewardsViewModel(ILoyaltyClient loyaltyClient)
    {
        _loyaltyClient = loyaltyClient;
        AutoTrackTealiumPageView = true;
        // Registered in the constructor and unregistered in Stop, so redemptions are heard only
        // until Stop.
        WeakReferenceMessenger.Default.Register<RewardRedeemedMessage>(this, (r, m) => HasPendingUpdate = true);
    }

    public ObservableCollection<LoyaltyCategory> Categories { get; } = new();
    public ObservableCollection<LoyaltyCategoryRewardsViewModel> CategorizedRewards { get; } = new();

    /// <summary>
    /// Set when a reward was redeemed since the last load.
    /// </summary>
    public bool HasPendingUpdate { get; private set; }

    public override void Prepare(Parameters parameter)
    {
        // A null parameter falls back to available rewards. Otherwise the given mode decides both
        // the request and the title.
        _mode = parameter?.Mode ?? Mode.AvailableRewards;
        Title = _mode == Mode.RedeemedRewards ? "Your Rewards" : "All Rewards";
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyAllAvailableRewards);
        await GetData();
    }

    public override void Stop()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
        base.Stop();
    }

    [RelayCommand]
    async Task GetData()
    {
        // Cleared before the request, so a redemption reported while this load runs still leaves
        // the flag set.
        HasPendingUpdate = false;
        IsBusy = true;
        ShowProgress();
        try
        {
            // Turns caching off on the client before the call and does not restore it, so later
            // calls through the same client instance also skip the cache.
            _loyaltyClient.UseCaching = false;
            var customerId = Account.Instance.Customer.Id;
            var response = _mode == Mode.RedeemedRewards
                ? await _loyaltyClient.RedeemedRewardsMinified(customerId, MobileApp.Instance.Platform, RESULT_COUNT)
                : await _loyaltyClient.AvailableRewardsMinified(customerId, MobileApp.Instance.Platform, RESULT_COUNT);
            // A null response becomes an empty LoyaltyRewardMini.
            var data = response?.Data ?? new LoyaltyRewardMini();
            var rewards = new ObservableCollection<LoyaltyCustomerRewardMini>(data.RewardMinis);
            // ALL is always the first tab. Any server category named ALL is dropped so it is not
            // listed twice, and the rest follow DisplayOrder. For example, server categories
            // Snacks(2), ALL(0), Tickets(1) give the tabs ALL, Tickets, Snacks.
            var categories = new List<LoyaltyCategory> { new LoyaltyCategory { Name = "ALL" } };
            categories.AddRange(data.Categories.Where(c => c.Name != "ALL").OrderBy(c => c.DisplayOrder));

            // Both collections are emptied and then refilled together, so each category keeps the
            // same index as its rewards view model.
            Categories.Clear();
            CategorizedRewards.Clear();
            foreach (var category in categories)
            {
                var categoryViewModel = new LoyaltyCategoryRewardsViewModel();
                // Every tab receives the same full reward collection, together with its own
                // category and the mode.
                categoryViewModel.Initialize(category, rewards, RewardSelectedCommand, _mode);
                Categories.Add(category);
                CategorizedRewards.Add(categoryViewModel);
            }
            // Each load returns to the ALL tab.
            SelectedTab = 0;
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            HandleException(ex, "Unable to Load Rewards");
        }
        finally
        {
            IsBusy = false;
            DismissProgress();
        }
    }

    [RelayCommand]
    async Task RewardSelected(LoyaltyCustomerRewardMiniViewModel reward)
    {
        // A null item, or one without a reward, is ignored.
        if (reward?.Reward != null)
        {
            // The last argument is true only in RedeemedRewards mode.
            await ShowCustomerReward(reward.Reward, INVOKED_FROM, _mode == Mode.RedeemedRewards);
        }
    }

    public class Parameters
    {
        public Mode Mode { get; set; }
    }
}
