/*
 * Groups available customer rewards with a list of loyalty categories; the constructor creates
 * both lists empty so items can be added without null checks.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyAvailableRewards
    {
        public List<LoyaltyCategory> Categories { get; set; }

        public List<LoyaltyCustomerReward> AvailableRewards { get; set; }

        public LoyaltyAvailableRewards()
        {
            Categories = new List<LoyaltyCategory>();
            AvailableRewards = new List<LoyaltyCustomerReward>();
        }
    }
}
