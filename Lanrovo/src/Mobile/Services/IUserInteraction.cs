/*
 * Shows modal dialogs: a confirmation that returns true or false, a plain alert, and a secure text
 * input that returns an InputResponse.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public interface IUserInteraction
    {
        /// <summary>
        /// The title defaults to empty and the buttons to OK and Cancel, so passing only a message
        /// gives a standard two-button dialog.
        /// </summary>
        Task<bool> ConfirmAsync(string message,
                                string title = "",
                                string okButton = "OK",
                                string cancelButton = "Cancel");

        Task AlertAsync(string message, string title = "", string okButton = "OK");

        /// <summary>
        /// Unlike the other dialogs, the optional strings here default to null rather than to an
        /// empty title.
        /// </summary>
        Task<InputResponse> SecureInputAsync(string message,
                                             string placeholder = null,
                                             string title = null,
                                             string okButton = "OK",
                                             string cancelButton = "Cancel",
                                             string initialText = null);
    }
}
