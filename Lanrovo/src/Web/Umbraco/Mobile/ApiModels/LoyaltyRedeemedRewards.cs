/*
 * Groups redeemed customer rewards with a list of loyalty categories; the constructor creates both
 * lists empty so items can be added without null checks.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRedeemedRewards
    {
        public List<LoyaltyCategory> Categories { get; set; }

        public List<LoyaltyCustomerReward> RedeemedRewards { get; set; }

        public LoyaltyRedeemedRewards()
        {
            Categories = new List<LoyaltyCategory>();
            RedeemedRewards = new List<LoyaltyCustomerReward>();
        }

    }
}
