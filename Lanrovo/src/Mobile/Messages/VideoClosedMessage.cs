namespace Lanrovo.Mobile.Messages;

/// <summary>
/// This carries no data. Receivers act on the message type alone.
/// </summary>
public class VideoClosedMessage
{
    /// <summary>
    /// Nothing to see here.  The message is what it is.
    /// </summary>
    public VideoClosedMessage()
    {
    }
}
