/*
 * Backs a reward confirmation screen that lets the customer earn loyalty points by sharing the
 * reward on Facebook. GetSharePoints asks the loyalty client how many points a share would earn
 * and stores the answer in PointsResult. AddSharePoints records a share, refetches PointsResult,
 * raises the static RewardShared event and shows an alert built from the add result. The
 * share-related properties are derived from PointsResult and the inherited CustomerReward. The
 * remaining public methods only show fixed alerts, for callers that report Facebook app, login or
 * share outcomes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyConfirmViewModel : LoyaltyCustomerRewardBaseViewModel
    {
        /// <summary>
        /// Resolved once through the service locator in the constructor and used by both share
        /// methods.
        /// </summary>
        private readonly ILoyaltyClient _loyaltyClient;

        public LoyaltyConfirmViewModel()
        {
            _loyaltyClient = ServiceHelper.GetService<ILoyaltyClient>();
        }

        /// <summary>
        /// The generated PointsResult property also raises a change for SocialShareMessage, so the
        /// share text is re-evaluated each time a new result is stored.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SocialShareMessage))]
        private LoyaltyAddPointsResult _pointsResult;

        /// <summary>
        /// No change notification is raised for this when CustomerReward changes; bindings pick up
        /// a new value through the blanket property refresh at the end of AddSharePoints.
        /// </summary>
        public bool ShowSocialShareLayout
        {
            get
            {
                if (CustomerReward == null) { return false; }
                return CustomerReward.AllowSharing;
            }
        }

        public string SocialShareMessage
        {
            get
            {
                if (PointsResult == null) { return string.Empty; }

                // A positive point count wins over any result type. For example, 1 gives "Earn 1
                // point when you share on Facebook." and 5 gives "Earn 5 points …".
                if (PointsResult.PointsAdded > 0)
                {
                    return string.Format("Earn {0} {1} when you share on Facebook.", PointsResult.PointsAdded, PointsResult.PointsAdded == 1 ? "point" : "points");
                }
                else if (PointsResult.Result == AddLoyaltyPointsResultType.NoPointsAddedCategoryCapReached)
                {
                    return string.Format("You’ve already reached the daily limit for earning points by {0}", LoyaltyAddPointsResultsMessage.GetCategoryCaption(AccumulationType.SocialMediaShare));
                }
                else if (PointsResult.Result == AddLoyaltyPointsResultType.NoPointsAddedMaxSharesCapReached)
                {
                    return string.Format("You’ve already reached the limit for earning points by sharing this.");
                }
                // Any other result type with zero points produces no message.
                return string.Empty;
            }
        }

        /// <summary>
        /// True only when there is a reward whose LinkUrl has some non-whitespace content.
        /// </summary>
        public bool ShowOpenLinkButton
        {
            get
            {
                if (CustomerReward == null) { return false; }
                if (string.IsNullOrWhiteSpace(CustomerReward.LinkUrl)) { return false; }
                return true;
            }
        }

        /// <summary>
        /// Queries the points a share would earn without recording a share. A progress indicator is
        /// shown while it runs. IsBusy and the indicator are reset in finally whether the call
        /// succeeds or not.
        /// </summary>
        public async Task GetSharePoints()
        {
            IsBusy = true;
            ShowProgress();

            try
            {
                // This reads the current customer and CustomerReward. If either is null, the
                // exception is thrown inside the try and is passed to HandleException like a
                // client failure.
                var response = await _loyaltyClient.GetSocialSharingPoints(Account.Instance.Customer.Id, CustomerReward.Id, SocialNetwork.Facebook);
                PointsResult = response.Data;
            }
            catch (Exception ex)
            {
                HandleException(ex, "Error");
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
            }
        }

        /// <summary>
        /// Unlike GetSharePoints, this shows no progress indicator and relies on IsBusy alone.
        /// </summary>
        public async Task AddSharePoints()
        {
            IsBusy = true;

            try
            {
                // If recording the share throws, the refetch, the event and the result alert are
                // all skipped, and HandleException reports a "Share Error".
                var response = await _loyaltyClient.AddSocialSharingPoints(Account.Instance.Customer.Id, CustomerReward.Id, SocialNetwork.Facebook);

                // Get new updated points
                try
                {
                    // The nested try means a failed refresh is only logged. The event and the
                    // alert still use the add result that was already returned.
                    var socialPointsResponse = await _loyaltyClient.GetSocialSharingPoints(Account.Instance.Customer.Id, CustomerReward.Id, SocialNetwork.Facebook);
                    PointsResult = socialPointsResponse.Data;
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }

                // Subscribers get the add result, not the refreshed PointsResult. The event fires
                // before the alert is shown.
                OnRewardShared(response.Data);

                // The title depends on whether any points were added; the message text comes from
                // the result type and the count.
                var title = response.Data.PointsAdded > 0 ? "Congratulations!" : "Facebook Share";
                var msg = LoyaltyAddPointsResultsMessage.GetResultMessage(response.Data.PointsAdded, AccumulationType.SocialMediaShare, response.Data.Result);
                ShowAlert(title, msg);
            }
            catch (Exception ex)
            {
                HandleException(ex, "Share Error");
            }
            finally
            {
                // Runs in finally so every binding refreshes even after a failure, and it does so
                // before IsBusy is cleared.
                RaiseAllPropertiesChanged();
                IsBusy = false;
            }
        }

        #region Commands

        /// <summary>
        /// The toolkit generates an OpenLinkCommand property from this method.
        /// </summary>
        [RelayCommand]
        private async Task OpenLink()
        {
            if (!string.IsNullOrEmpty(CustomerReward.LinkUrl))
            {
                try
                {
                    // Surrounding whitespace is trimmed from the stored URL before navigating.
                    await Navigate(CustomerReward.LinkUrl.Trim());
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }
            else
            {
                ShowAlert("Open Link Error", "Unable to open link.");
            }
        }


        #endregion

        /// <summary>
        /// These public helpers only show alerts; nothing in this class calls them.
        /// </summary>
        public void RequestFBAppInstall()
        {
            var title = "Facebook App is Required";
            var msg = "The Facebook app is required for sharing rewards, but it does not appear to be installed on your device. Please install the Facebook app and try again.";
            ShowAlert(title, msg);
        }

        public void OnLoginNotCompleted()
        {
            var title = "Facebook Aceess";
            var msg = "You did not complete granting access.";
            ShowAlert(title, msg);
        }

        public void OnUserCanceledShare()
        {
            var title = "Facebook Share";
            var msg = "Facebook share canceled.";
            ShowAlert(title, msg);
        }

        public void OnShareError()
        {
            var title = "Facebook Share";
            var msg = "Error completing your share on Facebook.";
            ShowAlert(title, msg);
        }

        /// <summary>
        /// Because the event is static, it carries shares from every instance and keeps each
        /// handler attached until it is removed. The sender is the view model that recorded the
        /// share.
        /// </summary>
        public static event EventHandler<LoyaltyAddPointsResult> RewardShared;

        private void OnRewardShared(LoyaltyAddPointsResult shareReults)
        {
            RewardShared?.Invoke(this, shareReults);
        }

        /// <summary>
        /// Lets subclasses tell the rating manager that a redemption finished; nothing in this
        /// class calls it.
        /// </summary>
        protected void SignalRedemptionComplete()
        {
            ServiceHelper.GetService<IRatingMgr>().RedemptionComplete();
        }
    }

    /// <summary>
    /// The generic variant makes subclasses implement Prepare for a typed parameter object.
    /// </summary>
    public abstract class LoyaltyConfirmViewModel<TParameters> : LoyaltyConfirmViewModel, ITalvabexViewModel<TParameters>
    {
        public abstract void Prepare(TParameters parameters);
    }
}
