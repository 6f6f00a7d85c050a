/*
 * Notification origins; Undefined is zero, so it is the default value.
 */
namespace Lanrovo.Mobile.Utilities;

public enum NotificationSource
{
    Undefined,
    Azure,
    Evergage,
    Iterable
}
