/*
 * Lets the user turn multi-factor authentication on or off with a switch on this page. Turning it
 * on starts enrollment for the current customer, opens the verification page in enrollment mode,
 * then closes this page. Turning it off first opens a modal verification page, and its completion
 * and cancel callbacks decide whether to unenroll or close this page. The switch handler is
 * attached when the view model is set and detached in Stop.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFAManageEnrollmentPage : TalvabexContentPage<MFAManageEnrollmentViewModel>
{
    public MFAManageEnrollmentPage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        // Attached here because the handler reads ViewModel; Stop removes the same handler.
        ManageMFARow.Switch.Toggled += OnEnableMFASwitchOnToggled;
    }

    public override void Stop()
    {
        base.Stop();
        ManageMFARow.Switch.Toggled -= OnEnableMFASwitchOnToggled;
    }

    /// <summary>
    /// Handles the manage mfa row's switch's `Toggled` event.
    /// </summary>
    private async void OnEnableMFASwitchOnToggled(object sender, ToggledEventArgs e)
    {
        try
        {
            // The finally block clears this on every path, including the early return and
            // exceptions.
            ViewModel.IsBusy = true;

            if (e.Value) // Enable MFA
            {
                var enrollmentInitiated = await Account.Instance.EnrollMFA(Account.Instance.Customer.Id);

                if (!enrollmentInitiated)
                {
                    // Show alert
                    ViewModel.ShowAlert("Error Enrolling", $"Error enrolling in {Title}. Please try again.", "OK");
                    // Returning skips navigation, but the finally block still resets IsBusy.
                    return;
                }

                var mfaVerifyParameters = new MFAVerifyViewModel.Parameters { verifyMode = MFAVerifyMode.DuringEnrollment };
                await ViewModel.Navigate<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(mfaVerifyParameters, true);

                // Awaited after navigation, so this page closes only once the verify page has been
                // requested.
                await ViewModel.Close();
            }
            else // Disable MFA
            {
                var mfaVerifyParameters = new MFAVerifyViewModel.Parameters { 
                    verifyMode = MFAVerifyMode.AccountInfoChange, 
                    CompletionHandler = OnVerificationCodeVerified, 
                    CancelHandler = OnVerificationCodeCancelled 
                };
                // Unenrollment is not done here; it waits for OnVerificationCodeVerified, and
                // IsBusy resets once this call returns.
                await ViewModel.NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(mfaVerifyParameters, true);
            }
        }
        catch (Exception err)
        {
            // Failures in either direction are logged and share one generic alert.
            MobileApp.Instance.LogException(err);
            // Show Alert
            ViewModel.ShowAlert("Error (Un)enrolling", $"Error (un)enrolling in {Title}. Please try again.", "OK");
        }
        finally
        {
            ViewModel.IsBusy = false;
        }
    }

    /// <summary>
    /// Completion handler for valid verification code entry when disabling MFA.
    /// </summary>
    private async Task OnVerificationCodeVerified()
    {
        // Runs only after a valid code is entered in AccountInfoChange mode.
        var unenrollmentSucceeded = await Account.Instance.UnenrollMFA(Account.Instance.Customer.Id);

        if (unenrollmentSucceeded)
        {
            await ViewModel.NavigateModal<MFADisabledConfirmationViewModel>(true);
        }
        else 
        {
            // Show alert
            ViewModel.ShowAlert("Error Unenrolling", $"Error unenrolling in {Title}. Please try again.", "OK");
        }
    }

    /// <summary>
    /// Cancel handler for verification code entry cancellation when disabling MFA.
    /// </summary>
    private async Task OnVerificationCodeCancelled()
    {
        // Cancelling verification closes this page.
        await ViewModel.Close();
    }
}
