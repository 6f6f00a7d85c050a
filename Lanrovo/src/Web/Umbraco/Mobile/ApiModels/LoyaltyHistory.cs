/*
 * Holds a customer's redemption history and accumulation history as two separate lists, each
 * created empty by the constructor.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyHistory
    {
        public List<LoyaltyRedemption> RedemptionHistory { get; set; }

        public List<LoyaltyAccumulation> AccumulationHistory { get; set; }

        public LoyaltyHistory()
        {
            RedemptionHistory = new List<LoyaltyRedemption>();
            AccumulationHistory = new List<LoyaltyAccumulation>();
        }
    }
}
