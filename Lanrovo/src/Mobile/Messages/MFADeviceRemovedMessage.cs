namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Message to tell everyone when another one has removed an authenticator device.
/// </summary>
public class MFADeviceRemovedMessage
{
}
