/*
 * Message whose bool value defaults to false and is mirrored in IsStatusRefreshHandled;
 * OverrideAccountStatus starts false and can only change after construction.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class SubscriptionMembershipChangedMessage(bool isStatusRefreshHandled = false) : ValueChangedMessage<bool>(isStatusRefreshHandled)
{
    public bool OverrideAccountStatus { get; set; } = false;
    public bool IsStatusRefreshHandled { get; set; } = isStatusRefreshHandled;
}
