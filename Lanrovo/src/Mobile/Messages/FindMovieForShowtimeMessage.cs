using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// SelectedDateTime has a public setter, so it can drift from Value.
/// </summary>
public class FindMovieForShowtimeMessage(DateTime dateTimeParam) : ValueChangedMessage<DateTime>(dateTimeParam)
{
    /// <summary>
    /// the date of the selected advanced showtimes
    /// </summary>
    public DateTime SelectedDateTime { get; set; } = dateTimeParam;
}
