/*
 * Summarizes a customer's loyalty state with points, a redeemed-rewards total, and compact
 * available and redeemed reward lists that start empty; the total is stored separately and may
 * differ from RedeemedRewards.Count.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltySummaryMini
    {
        public int PointsAvailable { get; set; }

        public int TotalRedeemedRewardsCount { get; set; }

        public List<LoyaltyCustomerRewardMini> AvailableRewards { get; set; }

        public List<LoyaltyCustomerRewardMini> RedeemedRewards { get; set; }

        public LoyaltySummaryMini()
        {
            AvailableRewards = new List<LoyaltyCustomerRewardMini>();
            RedeemedRewards = new List<LoyaltyCustomerRewardMini>();
        }
    }
}
