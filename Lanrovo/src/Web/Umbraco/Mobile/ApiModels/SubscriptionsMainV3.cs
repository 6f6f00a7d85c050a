/*
 * Gathers the data for a subscription main screen: billing and credit dates, benefit and upgrade
 * texts, payment and account status, discount period, pause and courtesy state, plan labels, tier
 * progress and tier dates.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionsMainV3
    {
        public DateTime NextBillingDate { get; set; }
        public DateTime NextCreditArrivalDate { get; set; }
        public List<string> ProgramBenefits { get; set; }
        public string CancelBenefitsText { get; set; }
        public string CancelCreditsText { get; set; }
        public decimal AddOnTicketAmount { get; set; }
        public PaymentStatus PaymentStatus { get; set; }
        public string DiscountDescription { get; set; }
        public DateTime DiscountPeriodStartDate { get; set; }
        public DateTime DiscountPeriodEndtDate { get; set; }
        public bool IsPromoCode { get; set; }
        /// <summary>
        /// ActivatedAtDate and CumulativeMovieClubSavings are nullable, so a missing value is null
        /// rather than DateTime.MinValue or zero, while the billing and discount dates above
        /// default to DateTime.MinValue.
        /// </summary>
        public DateTime? ActivatedAtDate { get; set; }
        public decimal? CumulativeMovieClubSavings { get; set; }
        /// <summary>
        /// BenefitsList and CurrentCustomerBenefits hold Benefits objects, each with its own title,
        /// Program and string list, whereas ProgramBenefits and SubscriptionUpgradeBenefits are
        /// plain strings.
        /// </summary>
        public List<Benefits> BenefitsList { get; set; }
        public List<string> SubscriptionUpgradeBenefits { get; set; }
        public List<Benefits> CurrentCustomerBenefits { get; set; }

        public int PauseDuration { get; set; }
        public decimal MovieClubPrice { get; set; }
        public Bulletin Bulletin { get; set; }
        public string CourtesyActiveMessage { get; set; }
        public int UnPausePhase { get; set; }
        public bool IsCourtesyActivePauseEligible { get; set; }
        public bool IsInDelayBillingPeriod { get; set; }
        public string PendingPlanChangeToolTipMessage { get; set; }

        public string PlanName { get; set; }
        public string PriceLabel { get; set; }
        /// <summary>
        /// SubscriptionTier, like Bulletin, is not created in the constructor and stays null until
        /// assigned.
        /// </summary>
        public SubscriptionTier SubscriptionTier { get; set; }
        public string SubscriptionsTierWelcomeMessage { get; set; }
        public DateTime? SubscriptionTierEarnedDate { get; set; }
        public DateTime? SubscriptionTierEndDate { get; set; }
        public bool IsMCPRequalifyState { get; set; }
        public AccountStatus AccountStatus { get; set; }

        //pause specific
        public DateTime? PauseStartDate { get; set; }
        public DateTime? PauseEndDate { get; set; }
        /// <summary>
        /// Creates only the four lists, each empty; every object-typed property stays null.
        /// </summary>
        public SubscriptionsMainV3()
        {
            ProgramBenefits = new List<string>();
            BenefitsList = new List<Benefits>();
            SubscriptionUpgradeBenefits = new List<string>();
            CurrentCustomerBenefits = new List<Benefits>();
        }
    }
}
