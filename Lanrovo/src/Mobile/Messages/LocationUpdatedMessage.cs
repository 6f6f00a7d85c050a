using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// The same Type fills Value and CallingContextType. Only the property can be reassigned.
/// </summary>
public class LocationUpdatedMessage(Type value) : ValueChangedMessage<Type>(value)
{
    /// <summary>
    /// This can be used to target only messages handled by 
    /// implementations. The default value of this is null
    /// </summary>
    public Type CallingContextType { get; set; } = value;
}
