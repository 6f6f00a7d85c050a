/*
 * Separates featured from redeemed loyalty rewards; an unset value reads as Featured.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum LoyaltyRewardType
    {
        Featured,
        Redeemed
    }
}
