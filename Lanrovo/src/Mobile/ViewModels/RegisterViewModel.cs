/*
 * Collects six fields, validates all of them on the device, then creates the account through the
 * customer client and signs in with the same email and password. After sign-in it either opens 2FA
 * enrollment and closes itself, or closes and continues to the page recorded in RequestedBy by
 * Prepare. A RestResourceConflict is shown against the email field, and other failures go through
 * HandleException. IsBusy and the progress indicator are cleared in finally on every path.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Creates an account, signs in with it, then offers 2FA when the server asks for it or goes on to
/// the page that asked for a signed-in customer.
/// </summary>
public partial class RegisterViewModel : TalvabexViewModel<RegisterViewModel.Parameters>
{
    readonly ICustomerClient _customerClient;
    /// <summary>
    /// Holds the six fields together so that their errors can be cleared and their validity checked
    /// in one pass.
    /// </summary>
    readonly List<ValidatableObject<string>> _fields;

    public ValidatableObject<string> FirstName { get; } = new();
    public ValidatableObject<string> LastName { get; } = new();
    public ValidatableObject<string> EmailAddress { get; } = new();
    public ValidatableObject<string> Password { get; } = new();
    public ValidatableObject<string> PostalCode { get; } = new();
    public ValidatableObject<string> PhoneNumber { get; } = new();

    public RegisterViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        _fields = new() { FirstName, LastName, EmailAddress, Password, PostalCode, PhoneNumber };
        Title = "Register";
        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// Missing parameters mean MustBeLoggedInPages.Ignore.
    /// </summary>
    public override void Prepare(Parameters parameter) => RequestedBy = parameter?.RequestedBy ?? MustBeLoggedInPages.Ignore;

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.Register);
    }

    [RelayCommand]
    async Task Register()
    {
        if (!AreAllFieldsValid())
        {
            return;
        }

        try
        {
            IsBusy = true;
            ShowProgress();
            // Trimmed once and reused, so sign-in uses exactly the address the account was created
            // with.
            string email = EmailAddress.Value.Trim();
            // Keeps digits only, so "(555) 123-4567" becomes "5551234567". A null number becomes
            // an empty string.
            string phone = new string((PhoneNumber.Value ?? string.Empty).Where(char.IsDigit).ToArray());
            // The password is sent untrimmed here and at sign-in, so any leading or trailing
            // spaces are part of it.
            await _customerClient.CreateAsync(FirstName.Value.Trim(), LastName.Value.Trim(), email, Password.Value, phone, PostalCode.Value.Trim());
            await Account.Instance.LoginAsync(email, Password.Value, false);
            // Dismissed before navigating so the indicator is not left over the next screen;
            // finally dismisses it again.
            DismissProgress();

            // Enrollment is offered only when the app setting and the flag on the signed-in
            // customer both allow it. A null customer counts as not allowed.
            if (MobileApp.Instance.Settings.EnableMFAEnrollmentAtSignIn && Account.Instance.Customer?.PromptEnableMfaDuringSignIn == true)
            {
                await Navigate<MFADuringRegistrationViewModel>(true);
                await CloseForcefully();
            }
            else
            {
                await CloseThenGoToRequestedBy();
            }
        }
        catch (RestResourceConflict ex)
        {
            DismissProgress();
            // The service's friendly message goes on the email field as well as into the alert.
            EmailAddress.AddError(ex.FriendlyMessage);
            ShowAlert("Registration Error", ex.FriendlyMessage, "OK");
        }
        catch (Exception ex)
        {
            HandleException(ex, "Registration Error");
        }
        finally
        {
            IsBusy = false;
            DismissProgress();
        }
    }

    [RelayCommand]
    async Task ShowSignIn()
    {
        // Passes RequestedBy on so that sign-in continues to the same page.
        await Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter { RequestedBy = RequestedBy }, true);
        await Close();
    }

    /// <summary>
    /// Every field is checked so all messages show at once; the phone number is optional.
    /// </summary>
    bool AreAllFieldsValid()
    {
        // Errors from the previous attempt are cleared first.
        _fields.ForEach(f => f.ClearErrors());
        Check(FirstName, ValidationType.FirstName);
        Check(LastName, ValidationType.LastName);
        Check(EmailAddress, ValidationType.Email);
        Check(Password, ValidationType.CustomerPassword);
        Check(PostalCode, ValidationType.ZipCode);
        if (!string.IsNullOrWhiteSpace(PhoneNumber.Value))
        {
            Check(PhoneNumber, ValidationType.PhoneNumber);
        }
        // A blank phone that was skipped stays valid, because its errors were cleared above.
        return _fields.All(f => f.IsValid);
    }

    static void Check(ValidatableObject<string> field, ValidationType type)
    {
        // Validates the trimmed value and keeps only the first message, so each field shows one
        // error.
        var result = Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest { Type = type, Object = field.Value?.Trim() });
        if (!result.IsValid)
        {
            field.AddError(result.Messages[0]);
        }
    }

    public class Parameters
    {
        public MustBeLoggedInPages RequestedBy { get; set; }
    }
}
