/*
 * Models a customer's subscription state and derives from it which account actions are allowed and
 * when the next billing takes effect. AccountStatus and Program drive the computed Can, Has and Is
 * properties, while the pause dates feed EffectiveNextBillingDate. CreateDefault yields a
 * non-member MovieFan. The two UpdateAfterLoading methods correct stored state, one after a web
 * service load and one against a current date supplied on the device side.
 */
using System;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Framework.Enums.Customer;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CustomerAccountStatus
    {
        public AccountStatus AccountStatus
        {
            get; set;
        }
        public Program Program
        {
            get; set;
        }
        public DateTime NextBillingDate
        {
            get; set;
        }
        public DateTime? PauseStartDate
        {
            get; set;
        }
        public DateTime? PauseEndDate { get; set; }
        public string PauseLimitations { get; set; }
        public PaymentStatus PaymentStatus { get; set; }
        public bool IsOnHold { get; set; }
        public string PaymentErrorDesc { get; set; }
        public bool HasPendingPause { get; set; }
        public int SubscriptionTier { get; set; }
        public string SubscriptionTierName { get; set; }

        public Message QrCodePanelBottomMessage { get; set; }
        public Message QrCodePanelTopMessage { get; set; }
        public Message SubscriptionsTierProgressMessage { get; set; }

        public Message HomePageSubscriptionsTierWelcomeMessage { get; set; }
        public DateTime? SubscriptionTierEarnedDate { get; set; }

        /// <summary>
        /// Yields a non-member MovieFan with a valid card and a billing date of DateTime.MinValue,
        /// so CanUpgrade is true and IsActive, IsPaused and IsExpired are false.
        /// </summary>
        public static CustomerAccountStatus CreateDefault()
        {
            CustomerAccountStatus accountStatus = new CustomerAccountStatus
            {
                NextBillingDate = DateTime.MinValue,
                PaymentStatus = PaymentStatus.ValidCard
            };
            accountStatus.DowngradeToMovieFan();
            return accountStatus;
        }

        public bool CanCancel { get { return IsActive || IsPaused; } }
        public bool CanResume { get { return HasPendingPause || IsPaused || AccountStatus == AccountStatus.CourtesyActive; } }
        public bool CanReactivate { get { return IsCancelled; } }
        public bool CanReactivateAndUpgrade { get { return CanReactivate && Program == Program.MovieClubLite; } }
        /// <summary>
        /// A MovieFan may upgrade in any status, and MovieClubLite only while Active or
        /// CourtesyActive.
        /// </summary>
        public bool CanUpgrade { get { return Program == Program.MovieFan || ((Program == Program.MovieClubLite) && IsActive); } }
        public bool HasSubscriptionMembership { get { return IsActive || IsPaused || IsCancelled; } }
        /// <summary>
        /// Paused accounts get no benefits, while Cancelled ones keep them unless the account is on
        /// hold.
        /// </summary>
        public bool HasSubscriptionBenefits { get { return (IsActive || IsCancelled) && !IsOnHold; } }
        public bool HasInvalidPayment { get { return IsActive && PaymentStatus == PaymentStatus.InvalidCard; } }

        public bool IsActive
        {
            get
            {
                return AccountStatus == AccountStatus.Active || AccountStatus == AccountStatus.CourtesyActive;
            }
        }
        public bool IsPaused
        {
            get
            {
                return AccountStatus == AccountStatus.Paused;
            }
        }
        bool IsCancelled
        {
            get
            {
                return AccountStatus == AccountStatus.Cancelled;
            }
        }
        public bool IsExpired
        {
            get
            {
                return AccountStatus == AccountStatus.Expired;
            }
        }
        /// <summary>
        /// Example: a paused account with PauseEndDate set returns that end date in place of
        /// NextBillingDate; a paused account with no end date falls back to NextBillingDate.
        /// </summary>
        public DateTime EffectiveNextBillingDate
        {
            get
            {
                if (HasPendingPause || AccountStatus == AccountStatus.Paused)
                {
                    if (PauseEndDate.HasValue)
                    {
                        return PauseEndDate.Value;
                    }
                }
                return NextBillingDate;
            }
        }

        public void UpdateAfterLoadingFromWebService()
        {
            // A Paused status that lacks either pause date is reset to Active, so after this call
            // a Paused account always carries both dates.
            if (IsPaused)
            {
                if (!PauseStartDate.HasValue || !PauseEndDate.HasValue)
                {
                    AccountStatus = AccountStatus.Active;
                }
            }
        }

        public void UpdateAfterLoadingFromDevice(DateTime today)
        {
            if (PaymentStatus == PaymentStatus.NoCardOnFile)
            {
                PaymentStatus = PaymentStatus.ValidCard;
            }

            // MovieFan accounts skip both checks, since they are already what a downgrade
            // produces.
            if (Program != Program.MovieFan)
            {
                if (HasPendingPause)
                {
                    // A null PauseStartDate makes this lifted comparison false, so the pause does
                    // not start. The comparison is strict, so a today equal to the start leaves
                    // the status unchanged.
                    if (today > PauseStartDate)
                    {
                        AccountStatus = AccountStatus.Paused;
                    }
                }

                // This runs after the pause step. Once today passes the pause end, or the billing
                // date if there is no pause, the account becomes a non-member MovieFan and any
                // Paused status set just above is replaced. Example: with a pause from day 5 to
                // day 20 and today on day 25, it becomes Paused and then NonMember.
                if (today > EffectiveNextBillingDate)
                {
                    DowngradeToMovieFan();
                }
            }
        }

        void DowngradeToMovieFan()
        {
            AccountStatus = Framework.Enums.Subscriptions.AccountStatus.NonMember;
            Program = Framework.Enums.Customer.Program.MovieFan;
        }
    }
}
