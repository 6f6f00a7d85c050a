/*
 * Records one credit transaction with its date, theater, movie, showtime, credits and running
 * balance, refund and concession flags, and item type. MovieId is nullable, so a row without a
 * movie can leave it null.
 */
using System;
using Lanrovo.Framework.Enums.Subscriptions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CreditHistoryItem
    {
        public DateTime TransactionDate { get; set; }
        public string Name { get; set; }
        public int TheaterId { get; set; }
        public string MovieTitle { get; set; }
        public DateTime Showtime { get; set; }
        public int RunningBalance { get; set; }
        public int? MovieId { get; set; }
        public string TheaterName { get; set; }
        public string MovieImageUrl { get; set; }
        public int Credits { get; set; }
        public bool IsRefunded { get; set; }
        public bool IsConcessionPurchase { get; set; }
        public CreditItemType CreditItemType { get; set; }
    }
}
