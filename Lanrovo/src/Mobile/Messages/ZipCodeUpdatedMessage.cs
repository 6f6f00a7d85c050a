/*
 * Message carrying a zip code string, mirrored read-only in ZipCode.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class ZipCodeUpdatedMessage(string value) : ValueChangedMessage<string>(value)
{
    public string ZipCode { get; } = value;
}
