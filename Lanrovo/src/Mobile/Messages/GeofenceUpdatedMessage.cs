/*
 * Message carrying a geofence identifier string, mirrored in Value and Identifier.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class GeofenceUpdatedMessage(string identifier) : ValueChangedMessage<string>(identifier)
{
    public string Identifier { get; protected set; } = identifier;
}
