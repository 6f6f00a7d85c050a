using System;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.Views;

namespace Lanrovo.Mobile.Services
{
        /// <summary>
        /// Interaction service for alert, resource, settings dialogs etc.
        /// </summary>
        public class TalvabexUserInteractionService : IUserInteraction
        {
                /// <summary>
                /// Confirm the provided action with the user
                /// </summary>
                /// <returns><c>true</c>, if user consents, otherwise <c>false</c>.</returns>
                /// <param name="message">Message.</param>
                /// <param name="title">Title.</param>
                /// <param name="okButton">Ok button.</param>
                /// <param name="cancelButton">Cancel button.</param>
                public async Task<bool> ConfirmAsync(string message, string title = "", string okButton = "OK", string cancelButton = "Cancel")
                {
                        // The answer comes from the page active at call time, so a prompt raised
                        // during navigation may show over the outgoing page. True means the OK
                        // button was tapped.
                        return await App.Current.NavigationService.ActivePage.DisplayAlert(title, message, okButton, cancelButton);
                }

                /// <summary>
                /// Alert user with provided message
                /// </summary>
                /// <returns>The async.</returns>
                /// <param name="message">Message.</param>
                /// <param name="title">Title.</param>
                /// <param name="okButton">Ok button.</param>
                public async Task AlertAsync(string message, string title = "", string okButton = "OK")
                {
                        // Only a single button is offered, so the task finishes once the alert is
                        // dismissed and carries no choice.
                        await App.Current.NavigationService.ActivePage.DisplayAlert(title, message, okButton);
                }

                /// <summary>
                /// Returns null when the popup closes without handing back an InputResponse, so
                /// callers must check for null before reading Ok or Text.
                /// </summary>
                public async Task<InputResponse> SecureInputAsync(string message, string placeholder = null, string title = null, string okButton = "OK", string cancelButton = "Cancel", string initialText = null)
                {
                        // The page is captured before the popup is built, so the popup attaches to
                        // whichever page was active when the call began.
                        Page page = App.Current.NavigationService.ActivePage;

                        // A null message falls back to a default title. Placeholder, title and
                        // initial text stay null when not given, and the title argument is never
                        // passed to the popup.
                        var viewModel = new ViewModels.SecureInputPopupViewModel
                        {
                                EntryTitle = message ?? "Enter text",
                                InitialText = initialText,
                                PlaceholderText = placeholder,
                                OkText = okButton,
                                CancelText = cancelButton
                        };

                        var popupPage = new SecureInputPopupPage(viewModel);
                        // The "as" cast turns any other result type, or no result at all, into
                        // null rather than throwing.
                        return await page.ShowPopupAsync(popupPage) as InputResponse;
                }
        }
}
