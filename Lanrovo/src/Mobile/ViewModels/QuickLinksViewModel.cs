/*
 * Command handlers for a quick-links panel, each sending the user to a loyalty, rewards-history,
 * subscription-signup or tier-progress screen through the base class's Navigate helpers. The
 * [RelayCommand] attribute generates a bindable command for each handler, named after the method
 * with "Command" appended, for example RedeemPointsCommand. The read-only properties give the view
 * visibility flags and theme-dependent icon paths. They are worked out from the shared
 * Account.Instance and MobileApp.Instance state each time they are read, and nothing is cached in
 * this class.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class QuickLinksViewModel : TalvabexViewModel
    {
        [RelayCommand]
        private async Task RedeemPoints()
        {
            var parameters = new LoyaltyRewardsViewModel.Parameters
            {
                Mode = Framework.Enums.Loyalty.Mode.AvailableRewards
            };
            await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(parameters, true);
        }

        [RelayCommand]
        private async Task YourRewards()
        {
            try
            {
                // If the account summary is missing or reports zero redeemed rewards, the user
                // gets the no-rewards screen instead of an empty list. For example, a summary with
                // RedeemedRewardsCount 3 opens the list in RedeemedRewards mode, and a count of 0
                // opens NoRewardsViewModel.
                if(Account.Instance.AccountSummary != null && Account.Instance.AccountSummary.RedeemedRewardsCount > 0)
                {
                    var parameters = new LoyaltyRewardsViewModel.Parameters
                    {
                        Mode = Framework.Enums.Loyalty.Mode.RedeemedRewards
                    };
                    await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(parameters, true);
                }
                else
                {
                    await Navigate<NoRewardsViewModel>(true);
                }
            }
            catch(Exception ex)
            {
                // Any failure from the summary or from navigation is logged and swallowed, so the
                // command still completes without rethrowing.
                MobileApp.Instance.LogException(ex);
            }
        }

        [RelayCommand]
        private async Task RewardsHistory()
        {
            var param = new MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters(DefaultPanel.Points);
            await Navigate<MovieRewardsHistoryViewModel, MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>(param, true);
        }

        [RelayCommand]
        private async Task ShowLoyaltyBadges()
        {
            try
            {
                // Checks the same gate that controls the link's visibility, so running the command
                // while the link is hidden does nothing.
                if(ShowLoyaltyBadgesLink)
                {
                    // This screen is opened modally, while the other quick links push a normal
                    // page.
                    await NavigateModal<LoyaltyBadgesViewModel>(true);
                }
            }
            catch(Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        [RelayCommand]
        private async Task MCSignUp()
        {
            await Navigate<SubscriptionsSignupViewModel>(true);
        }

        [RelayCommand]
        private async Task TierProgress()
        {
            MovieRewardsTierProgressWebViewModel.Parameters param = new MovieRewardsTierProgressWebViewModel.Parameters();
            param.SelectedTab = 1;
            await Navigate<MovieRewardsTierProgressWebViewModel, MovieRewardsTierProgressWebViewModel.Parameters>(param, true);
        }

        public bool ShowLoyaltyBadgesLink
        {
            get
            {
                // All four conditions must hold. Evaluation stops at the first false one, so the
                // settings are read only for a logged-in user.
                return Account.Instance.IsLoggedIn && 
                    MobileApp.Instance.Settings.ShowLoyaltyBadges && 
                    !string.IsNullOrWhiteSpace(MobileApp.Instance.Settings.LoyaltyBadgesURL) &&
                    MobileApp.Instance.Mode == MobileAppMode.Online;
            }
        }

        public string HistoryIconSVGImageSource
        {
            get
            {
                // When App.Current is null the comparison is false, so the second resource path is
                // returned.
                return App.Current?.SelectedTheme == AppTheme.Light ?
                    "resource://Lanrovo.Mobile.Forms.Images.history_1.svg?assembly=Lanrovo.Mobile.Forms" :
                    "resource://Lanrovo.Mobile.Forms.Images.history_2.svg?assembly=Lanrovo.Mobile.Forms";
            }
        }

        public string MC_ProgressIconSVGImageSource
        {
            get
            {
                return App.Current?.SelectedTheme == AppTheme.Light ?
                    "resource://Lanrovo.Mobile.Forms.Images.ic_platinum_progress_1.svg?assembly=Lanrovo.Mobile.Forms" :
                    "resource://Lanrovo.Mobile.Forms.Images.ic_platinum_progress_2.svg?assembly=Lanrovo.Mobile.Forms";
            }
        }

        public bool HasSubscriptionMembership => Account.Instance.CustomerAcctStatus.HasSubscriptionMembership;

        /// <summary>
        /// The null-forgiving operator only silences the compiler's nullable warning. A null
        /// Settings would still throw here.
        /// </summary>
        public bool ShowTierProgressWebView => MobileApp.Instance.Settings!.EnableTierProgressWebView &&
            Account.Instance.CustomerAcctStatus.HasSubscriptionMembership; 
    }
}
