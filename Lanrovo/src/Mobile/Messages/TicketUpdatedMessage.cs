using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Value and TicketConfirmationNumber start equal. Only subclasses can reassign the property.
/// </summary>
public class TicketUpdatedMessage(long confirmationNumber) : ValueChangedMessage<long>(confirmationNumber)
{
    /// <summary>
    /// The confirmation number of the ticket updated
    /// </summary>
    public long TicketConfirmationNumber { get; protected set; } = confirmationNumber;
}
