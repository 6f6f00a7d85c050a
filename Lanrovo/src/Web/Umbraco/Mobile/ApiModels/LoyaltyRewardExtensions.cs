/*
 * Classifies a reward type as a ticket reward when it is Tickets, XDReward, DBoxReward or
 * Upgrade3DReward; every other type returns false.
 */
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public static class LoyaltyRewardExtensions
    {
        public static bool IsTicketRewardType(this RewardType type)
        {
            return type == RewardType.Tickets
                   || type == RewardType.XDReward
                   || type == RewardType.DBoxReward
                   || type == RewardType.Upgrade3DReward;
        }
    }
}
