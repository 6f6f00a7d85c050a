/*
 * Matches LoyaltySummaryMini in shape but holds full LoyaltyCustomerReward entries; both lists
 * start empty, and the redeemed total is stored apart from the list.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltySummaryv3
    {
        public int PointsAvailable { get; set; }

        public int TotalRedeemedRewardsCount { get; set; }

        public List<LoyaltyCustomerReward> AvailableRewards { get; set; }

        public List<LoyaltyCustomerReward> RedeemedRewards { get; set; }

        public LoyaltySummaryv3()
        {
            AvailableRewards = new List<LoyaltyCustomerReward>();
            RedeemedRewards = new List<LoyaltyCustomerReward>();
        }
    }
}
