/*
 * View model for a screen that asks the signed-in customer to turn on two-factor authentication.
 * It exposes fixed display text and a theme-based illustration, plus two commands. Enrolling calls
 * the account service. On success it either runs a callback supplied through Prepare or opens the
 * verification screen, then closes itself. Declining only closes. Prepare should run before the
 * enroll command for the callback to take effect.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Models;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.ViewModels;

///<inheritdoc/>
public partial class MFAEnrollmentViewModel : TalvabexViewModel<MFAEnrollmentViewModel.Parameters>
{
    public string TopMessage => "Enable two-factor authentication for added account security";
    public string DetailsMessage => "Lanrovo cares about the security of your account. Please consider enabling Two-Factor Authentication, or 2FA, which adds an extra layer of security, allowing you to verify new devices signing in to your account.";
    public string RecommendationMessage => "For your security, we highly recommend all users enable 2FA.";
    public string Button_Text => "Yes, Enable 2FA";
    public string NoThanksCTA_Text => "Remind Me Later";
    public string SVGImageSource
    {
        get
        {
            // Only an explicit Light theme picks the first image; a null App.Current or any other
            // theme falls through to the second.
            if (App.Current?.SelectedTheme == AppTheme.Light)
            {
                return "resource://Lanrovo.Mobile.Forms.Images.2fa-1.svg?assembly=Lanrovo.Mobile.Forms";
            }
            else
            {
                return "resource://Lanrovo.Mobile.Forms.Images.2fa-2.svg?assembly=Lanrovo.Mobile.Forms";
            }
        }
    }
    /// <summary>
    /// Set only by Prepare; when null, enrolling navigates to verification in DuringEnrollment mode
    /// instead.
    /// </summary>
    private Func<Task> _agreeToMFACompletionHandler;

    ///<inheritdoc/>
    public MFAEnrollmentViewModel()
    {
        Title = "Two-Factor Authentication";
    }

    [RelayCommand]
    private async Task MFAEnroll()
    {
        try
        {
            // Clears any error left by an earlier attempt before trying again.
            SetViewModelException(null, string.Empty, string.Empty);
            // A false result shows a retry alert and leaves the screen open, with no navigation or
            // close.
            if (await Account.Instance.EnrollMFA(Account.Instance.Customer.Id))
            {
                if (_agreeToMFACompletionHandler != null)
                {
                    await _agreeToMFACompletionHandler();
                }
                else
                {
                    var parameters = new MFAVerifyViewModel.Parameters()
                    {
                        verifyMode = MFAVerifyMode.DuringEnrollment
                    };
                    // Stays inside the current modal stack when already in one; otherwise opens
                    // verification as a new modal.
                    if (InModalNavigation)
                    {
                        await this.Navigate<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(parameters, true);
                    }
                    else
                    {
                        await this.NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(parameters, true);
                    }
                }
                // Runs only after the callback or navigation has completed, and is skipped if
                // either throws.
                await Close();
            }
            else
            {
                string title = "Error Enrolling";
                string message = "Error enrolling in " + Title + ". Please try again.";
                string cancel = "OK";
                ShowAlert(title, message, cancel);
            }
        }
        catch (RestAuthException rAuthEx)
        {
            // An authentication failure records the error, alerts the user, then signs them out.
            string title = "Error Enrolling";
            string message = "Invalid user account. Please Sign in.";
            string cancel = "OK";

            SetViewModelException(rAuthEx, "Error Enrolling", "Invalid user account. Please Sign in.");

            ShowAlert(title, message, cancel);
            Account.Instance.Logout(true);
        }
        catch (Exception e)
        {
            // Any other failure is only logged, with no alert, and the screen stays open.
            MobileApp.Instance.LogException(e);
        }
    }

    [RelayCommand]
    private async Task MFADecline()
    {
        // Declining neither enrolls nor runs the callback.
        await Close();
    }

    /// <inheritdoc/>
    public override void Prepare(Parameters parameter)
    {
        // A null parameter leaves the handler null.
        _agreeToMFACompletionHandler = parameter?.AgreeToMFACompletionHandler;
    }

    /// <summary>
    /// Options for the MFAEnrollmentViewModel
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// Callback method to be called after the user agrees to MFA
        /// </summary>
        public Func<Task> AgreeToMFACompletionHandler { get; set; }
    }
}
