using CommunityToolkit.Maui.Alerts;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The busy indicator shown over the current page, and short toasts.
    /// </summary>
    public class ProgressIndicatorService : IProgressIndicator
    {
        /// <summary>
        /// True from Show until Dismiss; Message is the text shown with it, if any.
        /// </summary>
        public bool IsShowing { get; private set; }

        public string Message { get; private set; }

        public void Show() => Show(null);

        public void Show(string message)
        {
            Message = message;
            IsShowing = true;
        }

        public void ShowToast(string message) => Toast.Make(message).Show();

        public void Dismiss()
        {
            IsShowing = false;
            Message = null;
        }
    }
}
