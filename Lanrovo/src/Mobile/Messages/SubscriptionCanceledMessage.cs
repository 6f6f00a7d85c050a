namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Fire this when the Subscription is canceled.  This needs to happen when Subscription member
/// taps on "View Plan Details" or "Cancel Subscription" links.
/// </summary>
public class SubscriptionCanceledMessage
{
}
