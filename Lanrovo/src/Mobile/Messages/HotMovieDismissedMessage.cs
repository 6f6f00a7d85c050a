using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// The constructor argument fills both Value and RetainHotMoviePanelFlag. Only the flag can be
/// reassigned afterwards.
/// </summary>
public class HotMovieDismissedMessage(bool value) : ValueChangedMessage<bool>(value)
{
    /// <summary>
    /// When go to SeatMap from HotMovieInfo, the Home calls MauiGesture https:/github.com/Myvas/Maui.Gesture/blob/5f7731561ab3ac3eb8cb509a43267d35aac56f5b/Src/MauiGesture/Gestures/Touch/TouchGestureListener.cs#L39 which is
    /// why the panel closes. This flag is used to override that behaviour
    /// and make sure the panel stays open
    /// </summary>
    public bool RetainHotMoviePanelFlag { get; set; } = value;
}
