/*
 * Runs the subscription signup page, whose web view address comes from a base helper that appends
 * customer query-string values. ShowLogin works only online: it closes this page first, then
 * either tries biometric verification or goes to the sign-in page; offline it only shows an alert.
 * ShowConfirmation refreshes the account summary, broadcasts a membership-changed message, and
 * raises the static SignUpCompleted event. It then opens the confirmation page using the redirect
 * URL's "cnum" value and closes this page last.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Plugin.Fingerprint.Abstractions;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels;

public partial class SubscriptionsSignupViewModel : SubscriptionsBaseViewModel, ICloseOnSignOut
{
	#region Constructors

	public SubscriptionsSignupViewModel()
	{
		Title = ProgramName + " Signup";
	}

	#endregion

    #region Events

    /// <summary>
    /// Static, so subscribers hear about completion from any instance; handlers receive the
    /// signing-up view model as sender.
    /// </summary>
    public static event EventHandler? SignUpCompleted;

    #endregion

    #region Public members

    public override string WebViewUrl => GetSignUpUrlWithCustomerQueryStringParms();

	#endregion

    #region Commands

    [RelayCommand]
	protected async Task ShowLogin()
    {
        if (MobileApp.Instance.Mode == MobileAppMode.Online)
        {
            await Close();

            if (await Account.Instance.ShouldUseBiometrics())
            {
                FingerprintAuthenticationResult result = await Account.Instance.BiometricVerifyAsync("Verify with " +
                    Account.Instance.AuthType, "Sign in using your " + Account.Instance.AuthTypeScanCaption);
                // Cancel or fallback sends the user to the sign-in page instead; every other
                // status, success included, switches to the Rewards tab.
                if ((result.Status == FingerprintAuthenticationResultStatus.Canceled) ||
                    (result.Status == FingerprintAuthenticationResultStatus.FallbackRequested))
                {
                    await Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter
                    {
                        RequestedBy = MustBeLoggedInPages.Subscriptions,
                    }, true);
                }
                else
                {
                    SetActiveTab(MainPageTab.Rewards);
                }
            }
            else
            {
                await Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter
                {
                    RequestedBy = MustBeLoggedInPages.Subscriptions,
                }, true);
            }
        }
        else
        {
            ShowAlert("Offline", "You must be online to sign in.", "OK");
        }
    }

    [RelayCommand]
    public async Task ShowConfirmation(string confirmationRedirectUrl)
    {
        await Account.Instance.RefreshAccountSummary();

        WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(false));

        if (SignUpCompleted != null)
        {
            // Handler exceptions are swallowed so the refresh already done is followed by the
            // confirmation navigation regardless.
            try
            {
                SignUpCompleted(this, new EventArgs());
            }
            catch { }
        }
        // The redirect URL must carry a numeric cnum value; a missing key makes the dictionary
        // indexer throw, and non-numeric text makes long.Parse throw.
        Dictionary<string, string> queryParams = GetUrlQueryParams(confirmationRedirectUrl);
        await Navigate<SubscriptionConfirmationViewModel, SubscriptionConfirmationViewModel.Parameters>(new SubscriptionConfirmationViewModel.Parameters
        {
            ConfirmationId = long.Parse(queryParams["cnum"]),
            LoadDataFromService = true,
            LaunchedFromSignUp = true

        }, true);
        await Close();
    }

	#endregion
}
