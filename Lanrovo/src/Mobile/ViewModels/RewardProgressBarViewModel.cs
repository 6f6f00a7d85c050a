/*
 * Drives a reward progress bar. LoadData stores the customer's points and fetches a short reward
 * list for the current customer and platform, and the bound view reads these through the generated
 * observable properties. Choosing a reward opens a popup only when no popup is already open, then
 * sends the choice to App Center and Tealium. Viewing all rewards switches to the Rewards tab, but
 * only for signed-in users. IsInitialized is cleared while loading and set again afterwards, even
 * when the fetch throws.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.AppCenter.Analytics;
using Mopups.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RewardProgressBarViewModel : TalvabexViewModel
    {
        private const string INVOKED_FROM = "Reward Progress Bar";

        /// <summary>
        /// Setting PointsAvailable also raises a change notification for YourPoints, whose text is
        /// built from it.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(YourPoints))]
        private int _pointsAvailable;

        [ObservableProperty]
        private bool _readyToAnimate;

        [ObservableProperty]
        private bool _showCTA;

        /// <summary>
        /// Only assigning a new list notifies ShowProgressRewards; clearing the list in place, as
        /// LoadData does, does not.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ShowProgressRewards))]
        private List<LoyaltyCustomerRewardMini> _progressRewards;

        public bool ShowProgressRewards => ProgressRewards?.Count > 0;
        /// <summary>
        /// The "#0" format always prints at least one digit, so zero points shows as "Your Points:
        /// 0".
        /// </summary>
        public string YourPoints => $"Your Points: {PointsAvailable:#0}";
        public bool IsSignedIn => Account.Instance.IsLoggedIn;
        private readonly ILoyaltyClient _loyaltyClient;

        #region Constructor

        public RewardProgressBarViewModel()
        {
            _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
            _progressRewards = new List<LoyaltyCustomerRewardMini>();
        }

        #endregion Constructor
        
        #region Commands
        [RelayCommand]
        private async Task RewardSelected(LoyaltyCustomerRewardMini reward)
        {
            // rewardPopup is created each time instead of passed in so we can refresh it after setting the data context
            var rewardPopup = new RewardPopupPage(new RewardPopupViewModel(reward), INVOKED_FROM);
            // If another popup is already open, nothing is shown, but the analytics below are
            // still sent.
            if(MopupService.Instance.PopupStack.Count == 0) {
                await MopupService.Instance.PushAsync(rewardPopup);
            }

            var rewardId = reward.Id.ToString();
            var analyticsParams = new Dictionary<string, string> {
                { AnalyticsRewardParams.RewardId, rewardId },
                { AnalyticsRewardParams.RewardName, reward.Name },
                { AnalyticsRewardParams.InvokedFrom, INVOKED_FROM },
                { AnalyticsRewardParams.RewardCategory, string.Join(",", reward.Categories.Select(c => c.Name)) },
                { AnalyticsRewardParams.Date, DateTime.Now.ToString("MM/dd/yyyy") }
            };
            Analytics.MeasureEvent(AnalyticsEventIds.RewardProgressBarRewardSelected, analyticsParams);

            // Tealium
            var tealiumParams = new Dictionary<string, object>();
            tealiumParams.SafeAdd("reward_id", rewardId);
            tealiumParams.SafeAdd("reward_interaction", "rewardselected");
            tealiumParams.SafeAdd("reward_name", reward?.Name);
            TealiumService.TrackEvent("reward_progress_bar_interaction", tealiumParams);
        }

        [RelayCommand]
        private void ViewAllRewards()
        {
            // A signed-out user gets no tab change and no analytics event.
            if (!IsSignedIn) {
                return;
            }
            SetActiveTab(MainPageTab.Rewards);

            Analytics.MeasureEvent(AnalyticsEventIds.RewardProgressBarViewAll);
        }
        #endregion

        #region Methods

        public override void Stop()
        {
            base.Stop();
        }

        public async Task LoadData(int loyaltyPoints, bool useCache = true) {
            // clear the rewards out to avoid any possibility of loading the data multiple times
            ProgressRewards.Clear();
            IsInitialized = false;

            try {
                PointsAvailable = loyaltyPoints;

                // The flag is left set on the client after this call returns.
                _loyaltyClient.UseCaching = useCache;
                var rewards = await _loyaltyClient.ProgressbarMinifiedRewards(Account.Instance.Customer.Id, MobileApp.Instance.Platform);
                // A null response leaves the list empty from the Clear above.
                if(rewards != null) {
                    ProgressRewards = rewards.Data;
                }
            }
            catch(Exception ex) {
                // Errors are logged and not rethrown, so callers never see a failed load.
                MobileApp.Instance.LogException(ex);
            }
            finally {
                IsInitialized = true;
            }
        }
        #endregion
    }
}
