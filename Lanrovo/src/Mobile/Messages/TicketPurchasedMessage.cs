/*
 * Message carrying an int movie id, which is 0 when omitted.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class TicketPurchasedMessage(int value = 0) : ValueChangedMessage<int>(value)
{
    public int MovieId { get; set; } = value;
}
