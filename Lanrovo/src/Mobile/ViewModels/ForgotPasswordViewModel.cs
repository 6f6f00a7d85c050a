/*
 * Collects an email address and requests a password reset for it. ResetPassword clears earlier
 * errors, rejects an empty value, trims it, and calls Account.Instance.ResetPasswordAsync. On
 * success it pushes a confirmation popup, but only when no popup is already open. Any exception
 * produces an error alert instead. Each instance registers with the weak messenger for
 * ClosePageMessage, so it closes itself when that message is sent.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Mopups.Services;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Mobile.Views;
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ForgotPasswordViewModel : TalvabexViewModel<ForgotPasswordViewModel.Parameters>
    {
        /// <summary>
        /// The generated ForgotPasswordEmail property is set only on the separate instance created
        /// for the popup, where it carries the trimmed address.
        /// </summary>
        [ObservableProperty]
        string forgotPasswordEmail;

        public ValidatableObject<string> EmailAddress => _emailAddress;

        private ValidatableObject<string> _emailAddress = new ValidatableObject<string>();



        public ForgotPasswordViewModel()
        {
            Title = "Forgot Password";

            WeakReferenceMessenger.Default.Register<ClosePageMessage>(this, OnClosePageMessage);
            AutoTrackTealiumPageView = true;
        }

        public override void Prepare(Parameters parameter)
        {
            EmailAddress.Value = parameter.EmailAddress;
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.ForgotPassword);
        }

        [RelayCommand]
        async Task ResetPassword()
        {
            try
            {
                EmailAddress.ClearErrors();
                if (string.IsNullOrEmpty(EmailAddress.Value))
                {
                    EmailAddress.AddError("Must enter Email Address.");
                    return;
                }

                string trimmedEmail = EmailAddress.Value.Trim();

                await Account.Instance.ResetPasswordAsync(trimmedEmail);

                // Show ForgotPasswordPopupPage
                if (MopupService.Instance.PopupStack.Count == 0)
                {
                    // A fresh view model is bound to the popup rather than this one; its
                    // constructor also registers it for ClosePageMessage.
                    var vm = new ForgotPasswordViewModel() { ForgotPasswordEmail = trimmedEmail };
                    var popup = new ForgotPasswordPopupPage() { BindingContext = vm };
                    await MopupService.Instance.PushAsync(popup, true);
                }
            }
            catch (Exception ex)
            {
                var title = "Error Sending Request";
                var message = "The e-mail address was not valid.";
                SetViewModelException(ex, title, message);
                ShowAlert(title, message, "OK");
            }
        }

        /// <summary>
        /// Because this is async void, the messenger cannot observe a failure from Close, so
        /// exceptions are logged here instead of propagating.
        /// </summary>
        private async void OnClosePageMessage(object r, ClosePageMessage message)
        {
            try
            {
                await Close();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        public class Parameters
        {
            public string EmailAddress { get; set; }
        }
    }
}
