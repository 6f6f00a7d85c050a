/*
 * Combines available points with a reward list that starts null, because no constructor creates
 * it.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltySummary
    {
        public int PointsAvailable { get; set; }

        public List<LoyaltyCustomerReward> RewardsAvailable { get; set; }

    }
}
