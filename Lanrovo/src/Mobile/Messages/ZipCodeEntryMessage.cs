/*
 * Message carrying a zip code string; SelectedZipCode starts equal to Value but is settable.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

public class ZipCodeEntryMessage(string zipCode) : ValueChangedMessage<string>(zipCode)
{
    public string SelectedZipCode { get; set; } = zipCode;
}
