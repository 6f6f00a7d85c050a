/*
 * Drives the sign-in screen. It validates the email and password fields, then signs in either with
 * the typed password or after a biometric prompt through IFingerprint, and sends the user on to
 * the next screen. Prepare copies the navigation Parameter onto the view model before Initialize
 * runs, and Initialize reads SelectedLoginMode to decide whether to open the biometric prompt at
 * once. SignIn and EvaluateBiometric both end in Account.Instance.LoginAsync, followed by either
 * CloseThenGoToRequestedBy or the MFA check. Login failures set the view model exception and show
 * an alert. On the biometric path an empty password field is filled from saved credentials.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Plugin.Fingerprint.Abstractions;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Devices;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SignInViewModel : TalvabexViewModel<SignInViewModel.Parameter>
    {
        /// <summary>
        /// Email field. SignIn clears its errors and checks it again on each attempt, and its
        /// IsValid gates the login.
        /// </summary>
        private ValidatableObject<string> _emailAddress = new ValidatableObject<string>();
        public ValidatableObject<string> EmailAddress
        {
            get { return _emailAddress; }
        }

        /// <summary>
        /// Password field. It may stay empty on the biometric path, where EvaluateBiometric fills
        /// it from saved credentials when they exist.
        /// </summary>
        private ValidatableObject<string> _password = new ValidatableObject<string>();
        public ValidatableObject<string> Password
        {
            get { return _password; }
        }

        /// <summary>
        /// Banner text supplied through Parameter. ShouldShowSignInDescription is raised with it,
        /// so empty or whitespace-only text hides the banner.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(ShouldShowSignInDescription))]
        string _signInDescription = string.Empty;
        public bool ShouldShowSignInDescription => !string.IsNullOrWhiteSpace(SignInDescription);

        /// <summary>
        /// Set true only when Initialize finds biometrics enabled on the account, and forced false
        /// if that check throws.
        /// </summary>
        [ObservableProperty]
        bool _shouldShowFingerPrintCheckBox;

        /// <summary>
        /// When true, SignIn takes the biometric path and no longer requires a typed password.
        /// Initialize seeds it from Settings.UseBiometrics when credentials are saved.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(ShouldShowFingerPrintSignInBox))]
        bool _useFingerPrintSignIn;

        /// <summary>
        /// Input shows the email/password form through ShowLogin, and TouchSignIn makes Initialize
        /// start the biometric prompt. A cancelled prompt switches it back to Input.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowLogin))]
        LoginMode _selectedLoginMode;
        public bool ShowLogin => SelectedLoginMode == LoginMode.Input;

        [ObservableProperty]
        bool _shouldShowFingerPrintSignInBox;

        [ObservableProperty]
        string _signInFingerPrintMessage;

        [ObservableProperty]
        string _setupFingerprintMessage;

        readonly ITalvabexKeyboardService _keyboardService;
        readonly IFingerprint _fingerprint;

        /// <summary>
        /// Both services are injected. The keyboard service dismisses the on-screen keyboard at the
        /// start of SignIn, before the fields are checked.
        /// </summary>
        public SignInViewModel(IFingerprint fingerprint, ITalvabexKeyboardService talvabexKeyboardService) : base()
        {
            Title = "Sign In";
            _fingerprint = fingerprint;
            _keyboardService = talvabexKeyboardService;
            AutoTrackTealiumPageView = true;
        }

        /// <summary>
        /// A null parameter leaves every default in place, so the mode stays Input (the first enum
        /// member) and the description stays empty.
        /// </summary>
        public override void Prepare(Parameter parameter)
        {
            if (parameter != null)
            {
                SelectedLoginMode = parameter.InputMode;
                RequestedBy = parameter.RequestedBy;
                RequestedByParameters = parameter.RequestedByParameters;
                SignInDescription = parameter.SignInDescription;
            }
        }

        /// <summary>
        /// Saved credentials are loaded before the biometric branch, so EmailAddress already holds
        /// the saved user name when EvaluateBiometric trims and sends it.
        /// </summary>
        public async override Task Initialize()
        {
            await base.Initialize();
            Title = "Sign In";
            Analytics.MeasureScreen(AnalyticsScreenNames.Login);

            SignInFingerPrintMessage = $"Sign in with {Account.Instance.AuthType}";
            SetupFingerprintMessage = $"Scan a registered {Account.Instance.AuthTypeScanCaption}.";

            //check if the user has saved credentials
            if (await Account.Instance.GetHasSavedCredentials())
            {
                // Only the user name goes into the form here. The saved password is read later by
                // EvaluateBiometric, and only if the field is still empty.
                Credentials credentials = await Account.Instance.LoadCredentials();
                EmailAddress.Value = credentials.UserName;
                UseFingerPrintSignIn = Settings.UseBiometrics;
            }

            try
            {
                // In TouchSignIn mode with biometrics enabled, both biometric controls show, the
                // option is switched on and the prompt starts at once. Otherwise the sign-in box
                // is hidden and the checkbox follows whether biometrics are enabled.
                if (SelectedLoginMode == LoginMode.TouchSignIn && await Account.Instance.IsBiometricsEnabled())
                {
                    ShouldShowFingerPrintCheckBox = true;
                    ShouldShowFingerPrintSignInBox = true;
                    UseFingerPrintSignIn = true;
                    await EvaluateBiometric();
                }
                else
                {
                    if (await Account.Instance.IsBiometricsEnabled())
                    {
                        ShouldShowFingerPrintCheckBox = true;
                    }
                    else
                    {
                        ShouldShowFingerPrintCheckBox = false;
                    }

                    ShouldShowFingerPrintSignInBox = false;

                }
            }
            catch (Exception ex)
            {
                // Any failure here, including one thrown by the prompt started above, is reported
                // and hides the checkbox, which leaves the password form as the way in.
                Analytics.ReportException(ex);
                ShouldShowFingerPrintCheckBox = false;
            }
        }

        /// <summary>
        /// With UseFingerPrintSignIn on, an empty password passes validation and the request goes
        /// to EvaluateBiometric, which then requires saved credentials instead. With it off, both
        /// fields must be non-empty before the password login runs.
        /// </summary>
        [RelayCommand]
        protected async Task SignIn()
        {
            //Dismiss keyboard before giving context to the app
            await _keyboardService.HideKeyboard(DeviceInfo.Current.Platform == DevicePlatform.iOS ? 500 : 0);

            EmailAddress.ClearErrors();
            if (string.IsNullOrEmpty(EmailAddress.Value))
            {
                EmailAddress.AddError("Must enter email address to sign in.");
            }

            Password.ClearErrors();
            if (string.IsNullOrEmpty(Password.Value) && !UseFingerPrintSignIn)
            {
                Password.AddError("Must enter password to sign in.");
            }

            if (EmailAddress.IsValid && Password.IsValid)
            {
                if (UseFingerPrintSignIn)
                {
                    await EvaluateBiometric();
                }
                else
                {
                    try
                    {
                        IsBusy = true;
                        ShowProgress();

                        // Both values are trimmed before sending, and in this branch the third
                        // argument is always false.
                        await Account.Instance.LoginAsync(EmailAddress.Value.Trim(), Password.Value.Trim(), UseFingerPrintSignIn);

                        SetViewModelException();
                        // If a modal navigation stack exists, the screen closes and returns to the
                        // RequestedBy page; otherwise the MFA check picks the next screen.
                        if (ModalNavigationExists)
                        {
                            await CloseThenGoToRequestedBy();
                        }
                        else
                        {
                            await CheckForMFAAfterSignIn(true);
                        }
                    }
                    catch (RestUnauthorizedDeviceException) //This is thrown if the MFA device has expired
                    {
                        // With no customer loaded, nothing more happens here and the finally block
                        // clears the busy state.
                        if (Account.Instance.Customer != null)
                        {
                            //Check to see if the user has isn't enrolled in MFA
                            if (!Account.Instance.Customer.MFAEnrolled)
                            {
                                //The customer is not currently enrolled in MFA. We need to prompt them to enroll.
                                await Navigate<MFAEnrollmentViewModel>(true);
                                await CloseForcefully();
                            }
                            else if (Account.Instance.Customer.MFADeviceVerificationRequired)
                            {
                                //The MFA device has expired, lets verify this user
                                MFAVerifyViewModel.Parameters navigationParams = new()
                                {
                                    verifyMode = MFAVerifyMode.DeviceOnlyVerify
                                };

                                //We want this as a modal
                                await NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(navigationParams, true);
                                await CloseForcefully();
                            }
                            else
                            {
                                //Everything is good
                                await CloseThenGoToRequestedBy();
                            }
                        }
                    }
                    catch (RestAuthException ex)
                    {
                        // A RestAuthException always shows the fixed invalid-credentials text,
                        // whatever the server reported. Progress is dismissed before the alert and
                        // again in finally.
                        var title = "Error Signing In";
                        var message = "Invalid user name or password.";
                        var cancel = "OK";
                        SetViewModelException(ex, "Error Signing In", "Invalid user name or password.");
                        DismissProgress();
                        ShowAlert(title, message, cancel);
                    }
                    catch (AccountLockedOutException ex)
                    {
                        // On lockout, the alert shows the message carried by the exception.
                        var title = "Error Signing In";
                        var message = ex.ErrorMessage;
                        var cancel = "OK";
                        SetViewModelException(ex, "Error Signing In", ex.ErrorMessage);
                        DismissProgress();
                        ShowAlert(title, message, cancel);
                    }
                    catch (Exception ex)
                    {
                        // Any other error goes to the base HandleException with a fixed title.
                        HandleException(ex, "Error Signing In", false);
                    }
                    finally
                    {
                        // Runs on success and on every failure, so the busy flag and progress
                        // indicator are always cleared.
                        IsBusy = false;
                        DismissProgress();
                    }
                }
            }
        }

        [RelayCommand]
        protected void ShowForgotPassword()
        {
            // Passes the typed email, which may be empty, to the forgot-password screen.
            Navigate<ForgotPasswordViewModel, ForgotPasswordViewModel.Parameters>(new ForgotPasswordViewModel.Parameters
            {
                EmailAddress = EmailAddress.Value
            }, true);
        }

        /// <summary>
        /// Leaves without signing in: it clears the view model exception and returns to the
        /// requesting page.
        /// </summary>
        [RelayCommand]
        protected async Task GuestCheckCheckout()
        {
            SetViewModelException();
            await CloseThenGoToRequestedBy();
        }

        [RelayCommand]
        protected async Task ShowRegisterUser()
        {
            // RequestedBy is forwarded to registration before this screen closes.
            await Navigate<RegisterViewModel, RegisterViewModel.Parameters>(new RegisterViewModel.Parameters
            { 
                RequestedBy = RequestedBy
            }, true);

            await Close();
        }

        /// <summary>
        /// Checks that a typed or saved password exists, then shows the system prompt and logs in
        /// on success. If the prompt fails with the message "Cancel", or is cancelled, the mode
        /// returns to Input. Any other Failed result shows an alert, and the remaining statuses are
        /// only traced.
        /// </summary>
        [RelayCommand]
        protected async Task EvaluateBiometric()
        {
            if (!await TouchID_UIValid()) return;

            string reason = $"Verify with {Account.Instance.AuthType}";
            string cancel = $"Sign into your account using {Account.Instance.AuthType}.";
            AuthenticationRequestConfiguration conf = new AuthenticationRequestConfiguration(reason, cancel);

            FingerprintAuthenticationResult result = await _fingerprint.AuthenticateAsync(conf);
            if (result.Authenticated)
            {
                try
                {
                    //The user hasn't entered their password, but we have it saved as part of the biometrics check
                    if (string.IsNullOrEmpty(Password.Value) && await Account.Instance.GetHasSavedCredentials())
                    {
                        // Runs only when the field is empty, so a password the user typed takes
                        // precedence over the saved one.
                        var saveCreds = await Account.Instance.LoadCredentials();
                        _password.Value = saveCreds.Password;
                    }

                    IsBusy = true;
                    // Unlike the password path, this path always goes to the MFA check and does
                    // not look at ModalNavigationExists.
                    await Account.Instance.LoginAsync(EmailAddress.Value.Trim(), Password.Value.Trim(), true, true, true);
            
                    SetViewModelException();
                    await CheckForMFAAfterSignIn(true);
                }
                catch (RestAuthException ex)
                {
                    var title = "Error Signing In";
                    var message = "Invalid user name or password.";
                    var cancelText = "OK";
                    SetViewModelException(ex, title, message);
                    // Dismisses no progress indicator, because this path never shows one.
                    ShowAlert(title, message, cancelText);
                }
                catch (Exception ex)
                {
                    HandleException(ex, "Error Signing In", false);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                Tracer.TraceDebug(nameof(SignInViewModel), $"Touch ID result status {result.Status}");
                switch (result.Status)
                {
                    case FingerprintAuthenticationResultStatus.Failed:
                        // A Failed status whose message is exactly "Cancel" is treated the same as
                        // Canceled.
                        if (result.ErrorMessage.Equals("Cancel"))
                        {
                            SelectedLoginMode = LoginMode.Input;
                        }
                        else
                        {
                            ShowAlert($"{Account.Instance.AuthType} Authentication Failed", result.ErrorMessage, "OK");
                            SetViewModelException();
                        }
                        break;
                    case FingerprintAuthenticationResultStatus.Canceled:
                        // Canceled
                        SelectedLoginMode = LoginMode.Input;
                        break;
                }
            }
        }

        /// <summary>
        /// Fails, and sets the password error, only when the field is empty and no credentials are
        /// saved. An empty field with saved credentials passes.
        /// </summary>
        async Task<bool> TouchID_UIValid()
        {
            Password.ClearErrors();
            if (string.IsNullOrEmpty(Password.Value) && (await Account.Instance.GetHasSavedCredentials()) == false)
            {
                Password.AddError("Must enter password to sign in.");
                return false;
            }
            return true;
        }

        string MaskEmailAddress(string emailAddress)
        {
            if (String.IsNullOrWhiteSpace(emailAddress)) { return String.Empty; }

            int index = emailAddress.LastIndexOf('.');
            string domain = emailAddress.Substring(index);
            string name = emailAddress.Substring(0, 4) + "****" + domain;
            return name;
        }

        public enum LoginMode
        {
            Input,
            TouchSignIn,
        }

        /// <summary>
        /// Navigation payload that Prepare copies onto the view model. RequestedBy and its
        /// parameters are later used by CloseThenGoToRequestedBy.
        /// </summary>
        public class Parameter
        {
            public LoginMode InputMode { get; set; }
            public MustBeLoggedInPages RequestedBy { get; set; }
            public Dictionary<string, string> RequestedByParameters { get; set; }

            /// <summary>
            /// Shows a banner up top to describe why the user must sign in
            /// </summary>
            public string SignInDescription { get; set; } = string.Empty;
        }
    }

}
