/*
 * Gives loyalty pages two navigation commands. History opens only for a signed-in account, and
 * rewards clears the navigation stack before opening the rewards page.
 */
using Lanrovo.Mobile.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyBaseViewModel : TalvabexViewModel
    {
        #region Constructors

        public LoyaltyBaseViewModel()
        {
            // Both commands are created here, and their setters are protected so a derived view
            // model can replace either one.
            ShowHistory = SetupCommand(ShowHistoryHandler);
            ShowYourRewards = SetupAsyncCommand(ShowYourRewardsHandler);
        }

        #endregion

        #region Commands

        public ICommand ShowHistory { get; protected set; }

        private void ShowHistoryHandler()
        {
            // A signed-out user gets an alert and no navigation takes place.
            if (Account.Instance.IsLoggedIn)
                Navigate<LoyaltyHistoryViewModel>(true);
            else
                ShowAlert("Signed Out", "Please sign in to view history.", "OK");
        }

        public ICommand ShowYourRewards { get; protected set; }

        async Task ShowYourRewardsHandler()
        {
            // Clearing to root first lets the rewards page open from a fresh stack whatever page
            // this was started from.
            await ClearToRoot();
            // The rewards page is pushed as the new root page in RedeemedRewards mode.
            await Navigate<LoyaltyRewardsViewModel, LoyaltyRewardsViewModel.Parameters>(ps: new LoyaltyRewardsViewModel.Parameters { Mode = Framework.Enums.Loyalty.Mode.RedeemedRewards }, isRootPage: true);
        }
        #endregion
    }
}
