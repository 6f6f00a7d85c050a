namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Message to indicate a change has occurred to affect the movie sorting in
/// Movie Showtime tables. The change could be:
///        1. A new Preferred Location has been selected.
///        2. The Preferred Location's location has been updated.
///        3. The current location has been restored or changed.
///        This message is sent if this change is made while the application is open.
///        If the GPS feature is enabled and the location is changed while the app is
///        closed. This change needs to be handled when we return to the foreground by
///        the tables that care.
/// </summary>
public class ShowtimesSortOrderMessage
{
}
