/*
 * Wraps a full LoyaltyCustomerReward for list display with the same captions as the mini reward
 * view model. Its commands are ICommand properties assigned by hand instead of generated by the
 * toolkit. The constructor fixes the reward, the primary flag and the mode, and wires
 * NavigateToReward to the handler at the end of the class. The out-of-quantity state also requires
 * the reward's end date to be today or later.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Framework.Enums.Loyalty;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyCustomerRewardViewModel : TalvabexViewModel
    {
        /// <summary>
        /// A plain auto-property that raises no change notification, so swapping the reward does
        /// not refresh bindings.
        /// </summary>
        public LoyaltyCustomerReward Reward { get; set; }

        public ICommand NavigateToReward { get; protected set; }
        public ICommand RewardSelected { get; protected set; }

        public bool IsSignedIn { get { return Account.Instance.IsLoggedIn; } }

        public bool IsLocked
        {
            get
            {
                return Reward.IsUnlockable && !Reward.HasBeenUnlocked && !Reward.HasBeenRedeemed;
            }
        }

        public bool ShowLocked
        {
            get
            {
                return IsLocked && !ShowOutOfQuantity;
            }
        }

        public bool ShowOutOfQuantity
        {
            get
            {
                // The end-date test keeps the badge off rewards whose end date has passed.
                return Reward.IsOutOfQuantity && !Reward.HasBeenRedeemed && Reward.EndDate >= DateTime.Today;
            }
        }

        public string OutOfQuantityCaption
        {
            get
            {
                if (!ShowOutOfQuantity)
                { return string.Empty; }

                if (Reward.OutOfQuantityStatus == OutOfQuantityStatus.SoldOut)
                {
                    return "Sold Out";
                }
                else if (Reward.OutOfQuantityStatus == OutOfQuantityStatus.TemporarilyOutofStock)
                {
                    return "Temporarily \nOut Of Stock";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public Mode SelectedMode { get; set; }
       
        public bool IsPrimary { get; set; }

        public string RewardImageUrl
        {
            get
            {
                return !IsPrimary ? Reward.ImageUrlLandscapeSmall : Reward.ImageUrlLandscapeLarge;
            }
        }

        public string DisplayLine1
        {
            get
            {
                return Reward.Name.TrimStart();
            }
        }

        public string DisplayLine2
        {
            get
            {
                if (!IsSignedIn) { return string.Empty; }

                if (SelectedMode != Mode.RedeemedRewards)
                {
                    if (Reward.RequiredPoints == 0)
                    {
                        return "FREE";
                    }
                    else
                    {
                        // Pluralises only counts above 1. For example, 1 gives "1 Point" and 3
                        // gives "3 Points".
                        return $"{Reward.RequiredPoints} Point{(Reward.RequiredPoints > 1 ? "s" : string.Empty)}";
                    }
                }
                else if (Reward.ExpirationDate > DateTime.MinValue)
                {
                    // Secondary items use the short "Exp" prefix and the primary item uses
                    // "Expires", both followed by the date in M/d/yyyy form.
                    return !IsPrimary ? "Exp " + Reward.ExpirationDate.ToString("M/d/yyyy") : "Expires " + Reward.ExpirationDate.ToString("M/d/yyyy");
                }
                
                return string.Empty;
            }
        }

        public LoyaltyCustomerRewardViewModel(LoyaltyCustomerReward reward, bool isPrimary, Mode mode)
        {
            Reward = reward;
            IsPrimary = isPrimary;
            SelectedMode = mode;
            // Only NavigateToReward is assigned here; RewardSelected stays at its default.
            NavigateToReward = this.SetupAsyncCommand<string>(NavigateToRewardPageHandler);
        }

        /// <summary>
        /// A signed-out customer gets a sign-in alert and no navigation. Unlike the mini view
        /// model, this handler does not catch exceptions from ShowCustomerReward.
        /// </summary>
        private async Task NavigateToRewardPageHandler(string invokedFrom)
        {
            if (!Account.Instance.IsLoggedIn)
            {
                ShowAlert("Please Sign In", "Please sign in or create an account to view reward details.");
                return;
            }

            if (Reward != null && NavigateToReward != null) { await ShowCustomerReward(Reward, invokedFrom); }
        }
    }
}
