/*
 * Empty marker type whose static MESSAGE string holds its class name.
 */
namespace Lanrovo.Mobile.Messages;

public class ClosePageMessage()
{
    public static readonly string MESSAGE = nameof(ClosePageMessage);
}
