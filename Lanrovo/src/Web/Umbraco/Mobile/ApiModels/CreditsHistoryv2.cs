/*
 * Splits subscription credit history into upcoming, available, expired and used lists under one
 * header message. Each SubscriptionCreditHistoryItem describes a credit, its promo, use count,
 * availability and expiry dates, and any movie and showtime tied to it.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CreditsHistoryv2
    {
        public Message CreditHistoryMessage { get; set; }

        public List<SubscriptionCreditHistoryItem> SubscriptionCreditHistoryUpcoming { get; set; }

        public List<SubscriptionCreditHistoryItem> SubscriptionCreditHistoryAvailable { get; set; }

        public List<SubscriptionCreditHistoryItem> SubscriptionCreditHistoryExpired { get; set; }

        public List<SubscriptionCreditHistoryItem> SubscriptionCreditHistoryUsed { get; set; }

        /// <summary>
        /// Each bucket starts empty, so a bucket that is never filled is an empty list, not null.
        /// </summary>
        public CreditsHistoryv2()
        {
            SubscriptionCreditHistoryUpcoming = new List<SubscriptionCreditHistoryItem>();
            SubscriptionCreditHistoryAvailable = new List<SubscriptionCreditHistoryItem>();
            SubscriptionCreditHistoryExpired = new List<SubscriptionCreditHistoryItem>();
            SubscriptionCreditHistoryUsed = new List<SubscriptionCreditHistoryItem>();
        }
    }

    public class SubscriptionCreditHistoryItem
    {
        public string CreditDescription { get; set; }

        public string PromoDescription { get; set; }

        public int AvailableUseCount { get; set; }

        public DateTime DateAvailable { get; set; }

        /// <summary>
        /// Expiry and showtime are nullable, so either can be left null when not known.
        /// </summary>
        public DateTime? DateExpire { get; set; }

        public bool IsUsed { get; set; }

        public string MovieTitle { get; set; }

        public DateTime? ShowTime { get; set; }
    }
}
