/*
 * Backs the signed-out view and starts sign-in or registration. ShowSignInView is the negation of
 * Account.Instance.IsLoggedIn. Initialize subscribes to LoginStateChanged and Stop unsubscribes,
 * so the two calls must be paired. Each login state event raises a change for ShowSignInView so
 * bindings re-read it. Both commands show an alert and stop while the app is offline.
 */
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SignedOutUserViewModel : TalvabexViewModel
    {
        public SignedOutUserViewModel()
        {
        }

        /// <summary>
        /// Computed on every read; change notification comes only from the LoginStateChanged
        /// handler.
        /// </summary>
        public bool ShowSignInView
        {
            get
            {
                return !Account.Instance.IsLoggedIn;
            }
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            // Each Initialize call adds one subscription and each Stop removes one.
            Account.Instance.LoginStateChanged += Instance_LoginStateChanged;
        }

        protected virtual void Instance_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            RaisePropertyChanged("ShowSignInView");
        }

        public override void Stop()
        {
            base.Stop();
            Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
        }

        /// <summary>
        /// When biometrics should be used, verification is tried first, and any status other than
        /// Succeeded opens SignInViewModel with no parameter. Success goes straight to the MFA
        /// check. The finally block dismisses progress on every path, including the fallback.
        /// </summary>
        [RelayCommand]
        protected async Task ShowLogin()
        {
            if (MobileApp.Instance.Mode == MobileAppMode.Offline)
            {
                ShowAlert("Offline", "You must be online to sign in.", "OK");
                return;
            }
            if (await Account.Instance.ShouldUseBiometrics())
            {
                try
                {
                    ShowProgress();
                    var result = await Account.Instance.BiometricVerifyAsync($"Verify with {Account.Instance.AuthType}", $"Sign in using your {Account.Instance.AuthTypeScanCaption}");
                    if (result.Status != Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResultStatus.Succeeded)
                    {
                        //user cancelled or wants old fashioned email and password do that now
                        await Navigate<SignInViewModel>(true);
                        return;
                    }
                    await CheckForMFAAfterSignIn(false);
                }
                finally
                {
                    DismissProgress();
                }
            }
            else
            {
                await Navigate<SignInViewModel>(true);
            }
        }

        [RelayCommand]
        protected async Task ShowRegisterUser()
        {
            if (MobileApp.Instance.Mode == MobileAppMode.Offline)
            {
                ShowAlert("Offline", "You must be online to register.", "OK");
                return;
            }
            // RequestedBy is forwarded so registration receives the same target page.
            await Navigate<RegisterViewModel, RegisterViewModel.Parameters>(new RegisterViewModel.Parameters
            {
                RequestedBy = RequestedBy
            }, true);
        }
    }

}
