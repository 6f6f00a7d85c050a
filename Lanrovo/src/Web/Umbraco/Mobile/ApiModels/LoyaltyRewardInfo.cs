/*
 * Pairs the points a customer has available with one customer reward.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyRewardInfo
    {
        public int PointsAvailable { get; set; }

        public LoyaltyCustomerReward Reward { get; set; }
    }
}
