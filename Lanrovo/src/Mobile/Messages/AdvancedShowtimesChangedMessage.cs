using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// The date fills both Value and AdvancedShowtimeDate. Only subclasses can reassign the property.
/// </summary>
public class AdvancedShowtimesChangedMessage(DateTime setDate) : ValueChangedMessage<DateTime>(setDate)
{
    /// <summary>
    /// the date of the advanced showtimes available for selection
    /// </summary>
    public DateTime AdvancedShowtimeDate { get; protected set; } = setDate;
}
