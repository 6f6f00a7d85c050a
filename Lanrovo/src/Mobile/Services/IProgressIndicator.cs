/*
 * Shows a busy indicator, with or without a message, or a toast, and dismisses the indicator.
 */
namespace Lanrovo.Mobile.Services
{
    public interface IProgressIndicator
    {
        void Show();

        void Show(string message);

        void ShowToast(string message);

        void Dismiss();
    }
}
