/*
 * Holds loyalty categories and compact reward entries in two lists that the constructor creates
 * empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRewardMini
    {

        public List<LoyaltyCategory> Categories { get; set; }

        public List<LoyaltyCustomerRewardMini> RewardMinis { get; set; }

        public LoyaltyRewardMini()
        {
            Categories = new List<LoyaltyCategory>();
            RewardMinis = new List<LoyaltyCustomerRewardMini>();
        }
    }
}
