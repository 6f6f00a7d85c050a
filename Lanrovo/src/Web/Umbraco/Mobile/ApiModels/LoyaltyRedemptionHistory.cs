/*
 * Holds a list of redemptions that starts empty, with RedemptionsCount stored separately rather
 * than computed from the list's length.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRedemptionHistory
    {
        public List<LoyaltyRedemption> RedemptionHistory { get; set; }

        public int RedemptionsCount { get; set; }

        public LoyaltyRedemptionHistory()
        {
            RedemptionHistory = new List<LoyaltyRedemption>();
        }
    }
}
