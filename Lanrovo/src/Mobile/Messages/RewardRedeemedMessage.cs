/*
 * Empty class with no members, so an instance carries no data.
 */
namespace Lanrovo.Mobile.Messages
{
    public class RewardRedeemedMessage
    {
    }
}
