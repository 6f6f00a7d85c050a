/*
 * Summarizes one customer's account as integer counts plus expiration messages; that list has no
 * initializer, so it is null until assigned.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class AccountSummary
    {
        public int CustomerId { get; set; }
        public int LoyaltyPoints { get; set; }
        public int RedeemedRewardsCount { get; set; }
        public int CreditsCount { get; set; }
        public int TicketsCount { get; set; }
        public List<ExpirationMessage> ExpirationMessages { get; set; }
    }
}
