/*
 * Drives a modal that asks a signed-in user to accept updated legal terms. Caption, Explanation
 * and both link flags are recomputed from Account.Instance on every read, so they reflect
 * whichever agreements are still required at that moment. Prepare stores the requesting page and
 * an optional completion callback. Agree records acceptance and then either dismisses and runs the
 * callback, or returns to the requesting page. SignOut logs out, dismisses, and still runs the
 * callback when one was supplied.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Messaging;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
    public class AgreementViewModel : TalvabexViewModel<AgreementViewModel.Parameter>
    {
        /// <summary>
        /// Set only by Prepare; when it stays null, AgreeHandler falls back to
        /// DismissModalThenGoToRequestedBy instead of invoking a callback.
        /// </summary>
        private Func<Task> _completionHandler;

        public string Caption
        {
            get
            {
                // The final else also covers the case where neither agreement is required, so the
                // terms wording is the fallback.
                if (Account.Instance.IsPrivacyPolicyAgreementRequired() && Account.Instance.IsTermsAndConditionsAgreementRequired())
                    return "Updated Terms & Policies";
                else if (Account.Instance.IsPrivacyPolicyAgreementRequired())
                    return "Updated Privacy Policy";
                else
                    return "Updated Terms & Conditions";
            }
        }
        public string Explanation
        {
            get
            {
                if (Account.Instance.IsPrivacyPolicyAgreementRequired() && Account.Instance.IsTermsAndConditionsAgreementRequired())
                    return "We’ve updated our Terms & Conditions and Privacy Policy. Please review and agree before continuing to use the Lanrovo app.";
                else if (Account.Instance.IsPrivacyPolicyAgreementRequired())
                    return "We’ve updated our Privacy Policy. Please review and agree before continuing to use the Lanrovo app.";
                else
                    return "We’ve updated our Terms & Conditions. Please review and agree before continuing to use the Lanrovo app.";
            }
        }
        public bool ShowPrivacyPolicyLink => Account.Instance.IsPrivacyPolicyAgreementRequired();
        public bool ShowTerminsAndConditionsLink => Account.Instance.IsTermsAndConditionsAgreementRequired();

        /// <summary>
        /// Agree and SignOut pass two extra arguments to SetupAsyncCommand that the two link
        /// commands leave at their defaults.
        /// </summary>
        public AgreementViewModel()
        {
            ShowTermsAndConditions = SetupAsyncCommand(ShowTermsAndConditionsHandler);
            ShowPrivacyPolicy = SetupAsyncCommand(ShowPrivacyPolicyHandler);
            Agree = SetupAsyncCommand(AgreeHandler, true, false);
            SignOut = SetupAsyncCommand(SignOutHandler, true, false);
        }

        /// <summary>
        /// Dereferences parameter directly, so a null Parameter throws here rather than leaving the
        /// defaults in place.
        /// </summary>
        public override void Prepare(Parameter parameter)
        {
            RequestedBy = parameter.RequestedBy;
            _completionHandler = parameter.CompletionHandler;
        }

        public class Parameter
        {
            public MustBeLoggedInPages RequestedBy { get; set; }
            public Func<Task> CompletionHandler { get; set; }
        }

        public ICommand ShowTermsAndConditions { get; protected set; }

        /// <summary>
        /// Opens the terms URL from app settings in an AboutDetailViewModel modal with
        /// CanDismissModal set to false; ShowPrivacyPolicyHandler does the same with the privacy
        /// policy URL.
        /// </summary>
        private Task ShowTermsAndConditionsHandler()
        {
            var parameter = new AboutDetailViewModel.Parameters
            {
                AboutUrl = MobileApp.Instance.Settings.TermsUrl,
                AboutTitle = "Lanrovo Terms and Conditions",
                CanDismissModal = false
            };

            return this.NavigateModal<AboutDetailViewModel, AboutDetailViewModel.Parameters>(parameter, false);
        }


        public ICommand ShowPrivacyPolicy { get; protected set; }

        private Task ShowPrivacyPolicyHandler()
        {
            var parameter = new AboutDetailViewModel.Parameters
            {
                AboutUrl = MobileApp.Instance.Settings.PrivacyPolicyUrl,
                AboutTitle = "Lanrovo Privacy Policy",
                CanDismissModal = false
            };

            return this.NavigateModal<AboutDetailViewModel, AboutDetailViewModel.Parameters>(parameter, false);
        }

        public ICommand Agree { get; protected set; }

        private async Task AgreeHandler()
        {
            // Acceptance is recorded first; if UpdateTermsPolicy throws, neither the dismissal nor
            // the callback runs and the modal stays open.
            await Account.Instance.UpdateTermsPolicy();
            
            if (_completionHandler != null)
            {
                // The modal is dismissed before the callback is awaited, so the callback runs with
                // the agreement screen already gone.
                await DismissModal();
                await _completionHandler();
            }
            else
            {
                await DismissModalThenGoToRequestedBy();
            }
        }

        public ICommand SignOut { get; protected set; }
        private async Task SignOutHandler()
        {
            // Logout runs before the dismissal, so a completion callback invoked below sees the
            // account already logged out.
            Account.Instance.Logout(true);
            await DismissModal();
            
            // Something to do after dismissing the agreements modal.
            if (_completionHandler != null)
                await _completionHandler();
        }
    }
}
