/*
 * Message carrying a TheaterHomeViewModel.ShowtimesMode, exposed through Value and through
 * ShowtimesSortMode, which only this class can reassign.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Messages;

public class SetTheaterHomeSortModeMessage(TheaterHomeViewModel.ShowtimesMode showtimesMode) : ValueChangedMessage<TheaterHomeViewModel.ShowtimesMode>(showtimesMode)
{
    public TheaterHomeViewModel.ShowtimesMode ShowtimesSortMode { get; private set; } = showtimesMode;

    /// <summary>
    /// Static string equal to the class name, readable without an instance.
    /// </summary>
    public static readonly string MESSAGE = nameof(SetTheaterHomeSortModeMessage);
}
