/*
 * Tells whether a reward is one of the two selfie overlay types, which the redeem screen refuses
 * to redeem.
 */
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

public static class LoyaltyCustomerRewardExtensions
{
    public static bool IsSelfie(this LoyaltyCustomerReward reward)
    {
        return reward.Type.Equals(RewardType.SelfieDynamicOverlay) || reward.Type.Equals(RewardType.SelfieStaticOverlay);
    }
}
