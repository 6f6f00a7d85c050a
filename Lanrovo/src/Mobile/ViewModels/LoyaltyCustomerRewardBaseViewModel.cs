/*
 * Base view model for screens that show one customer reward. It holds the CustomerReward, which
 * subclasses set, and an InvokedFrom label, and turns the reward into captions and flags for the
 * UI. PointsCaption, RedeemedCaption, IsLocked, ShowOutOfQuantity and the redeem texts read the
 * reward without a null check, so the reward must be set before they are read. ExpiresCaption and
 * RedemptionPointsCaption return an empty string when there is no reward. Setting the reward
 * notifies only the CustomerReward property itself, so the derived properties refresh only when a
 * change is raised for them.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Mobile.ViewModels
{
    public class LoyaltyCustomerRewardBaseViewModel : LoyaltyBaseViewModel
    {
        /// <summary>
        /// Used for ticket rewards whose own TicketRewardExpirationDays is 0.
        /// </summary>
        private const int DefaultTicketRewardExpirationDays = 30;

        public LoyaltyCustomerRewardBaseViewModel()
        {
        }
       
        /// <summary>
        /// Stored and exposed for callers; nothing in this class reads it.
        /// </summary>
        private string _invokedFrom;
        public string InvokedFrom
        {
            get { return this._invokedFrom; }
            set { SetProperty(ref this._invokedFrom, value); }
        }

        private LoyaltyCustomerReward _customerReward;
        public LoyaltyCustomerReward CustomerReward
        {
            get { return _customerReward; }
            // Only subclasses can replace the reward. They must raise changes for the dependent
            // captions themselves.
            protected set 
            {
                _customerReward = value;
                RaisePropertyChanged(nameof(CustomerReward));
            }
        }

        public string PointsCaption
        {
            get
            {
                if (CustomerReward.RequiredPoints == 0)
                {
                    return "FREE";
                }
                else
                {
                    // For example, 1500 gives "1,500 Points" with the current culture's group
                    // separator, 1 gives "1 Point", and 0 gives "FREE" from the branch above.
                    return CustomerReward.RequiredPoints.ToString("#,##0") + (CustomerReward.RequiredPoints == 1 ? " Point" : " Points");
                }
            }
        }
               

        public string RedeemedCaption
        {
            get
            {
                // The date prints as the full month name, the day without a leading zero and a
                // four-digit year.
                return "Redeemed " + CustomerReward.DateRedeemed.ToString("MMMM d, yyyy");
            }
        }

        /// <summary>
        /// Returns empty when there is no reward or it has no expiration date set
        /// (DateTime.MinValue). It also returns empty for a ticket reward whose customer has
        /// subscription benefits, and when any exception occurs, which is logged.
        /// </summary>
        public virtual string ExpiresCaption
        {
            get
            {
                try
                {
                    if (CustomerReward != null && CustomerReward.ExpirationDate > DateTime.MinValue)
                    {
                        if (CustomerReward.Type == RewardType.Tickets)
                        {
                            var customerStatus = Account.Instance?.CustomerAcctStatus;
                            // A missing account or status counts as having benefits, so those
                            // customers see no relative expiry text.
                            var hasSubscriptionBenefits = customerStatus?.HasSubscriptionBenefits ?? true;
                            if (!hasSubscriptionBenefits)
                            {
                                // For example, TicketRewardExpirationDays 0 becomes 30 and gives
                                // "Expires 30 days after redemption.", while 1 gives "Expires 1
                                // day after redemption."
                                var days = CustomerReward.TicketRewardExpirationDays == 0
                                   ? DefaultTicketRewardExpirationDays
                                   : CustomerReward.TicketRewardExpirationDays;

                                return $"Expires {days} day{(days != 1 ? "s" : string.Empty)} after redemption.";
                            }
                        }
                        else
                        {
                            // Rewards that are not tickets always show an absolute date.
                            return "Expires " + CustomerReward.ExpirationDate.ToString("MMMM d, yyyy");
                        }
                    }
                }
                catch (Exception e) 
                {
                    MobileApp.Instance.LogException(e);
                }

                return string.Empty;
            }
        }

        public string LegalInfoHeaderCaption
        {
            get
            {
               return "Rules and Regulations";
            }
        }

        public string RedemptionPointsCaption
        {
            get
            {
                // This getter reads the backing field and is the only one in this group that
                // guards against a missing reward.
                if (_customerReward == null) { return string.Empty; }
                if (_customerReward.RequiredPoints == 1)
                {
                    return $"{_customerReward.RequiredPoints} point redeemed for";
                }
                else
                {
                    return $"{_customerReward.RequiredPoints} points redeemed for";
                }
            }
        }

        public bool IsLocked
        {
            get
            {
                // A reward is locked when it can be unlocked, has not been unlocked yet, and has
                // not been redeemed.
                return _customerReward.IsUnlockable && !_customerReward.HasBeenUnlocked && !_customerReward.HasBeenRedeemed;
            }
        }

        public bool ShowLocked
        {
            get
            {
                // The out-of-quantity state hides the lock badge.
                return IsLocked && !ShowOutOfQuantity;
            }
        }

        /// <summary>
        /// CanRedeem does not consult IsLocked; only a busy state or an out-of-quantity state
        /// blocks it.
        /// </summary>
        public bool CanRedeem
        {
            get
            {
                if (IsBusy)
                    return false;

                if (ShowOutOfQuantity)
                    return false;

                return true;
            }
        }

        public bool ShowOutOfQuantity
        {
            get
            {
                // A reward counts as out of quantity only while its end date is today or later.
                // Redeemed rewards never count.
                return _customerReward.IsOutOfQuantity && !_customerReward.HasBeenRedeemed && _customerReward.EndDate >= DateTime.Today;
            }
        }

        public string OutOfQuantityCaption
        {
            get
            {
                if (!ShowOutOfQuantity)
                { return string.Empty; }

                if (_customerReward.OutOfQuantityStatus == OutOfQuantityStatus.SoldOut)
                {
                    return "Sold Out";
                }
                else if (_customerReward.OutOfQuantityStatus == OutOfQuantityStatus.TemporarilyOutofStock)
                {
                    // The embedded newline splits the caption over two lines.
                    return "Temporarily\n Out Of Stock";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string RedeemPreStateText
        {
            get
            {
                // Server-supplied text is upper-cased; without it the button reads "REDEEM".
                if(!string.IsNullOrWhiteSpace(CustomerReward.RedeemPreStateText))
                {
                    return CustomerReward.RedeemPreStateText.ToUpper();
                }
                return "REDEEM";
            }
        }

        public string RedeemPostStateText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(CustomerReward.RedeemPreStateText))
                {
                    // A null post-state text falls back to "OPEN".
                    return CustomerReward.RedeemPostStateText?.ToUpper() ?? "OPEN";
                }
                return "OPEN";
            }
        }
    }

    /// <summary>
    /// The generic variant makes subclasses implement Prepare for a typed parameter object.
    /// </summary>
    public abstract class LoyaltyCustomerRewardBaseViewModel<TParameters> : LoyaltyCustomerRewardBaseViewModel, ITalvabexViewModel<TParameters>
    {
        public abstract void Prepare(TParameters parameters);
    }
}
