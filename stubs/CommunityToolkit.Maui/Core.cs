// Stand-in for CommunityToolkit.Maui.Core (not served by NuGet here): the members this app uses,
// written from its callers.
namespace CommunityToolkit.Maui.Core
{
    /// <summary>Shows the popup registered for a view model (see AddTransientPopup).</summary>
    public interface IPopupService
    {
        Task<object> ShowPopupAsync<TViewModel>();
    }

    public class PopupOpenedEventArgs : EventArgs
    {
    }

    public class LongPressCompletedEventArgs : EventArgs
    {
    }

    public class ExpandedChangedEventArgs : EventArgs
    {
        public ExpandedChangedEventArgs(bool isExpanded) => IsExpanded = isExpanded;

        public bool IsExpanded { get; }
    }

    public enum StatusBarStyle
    {
        Default,
        LightContent,
        DarkContent
    }
}

namespace CommunityToolkit.Maui.Core.Primitives
{
    public enum MediaElementState
    {
        None,
        Playing,
        Stopped
    }
}
