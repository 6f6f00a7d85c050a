/*
 * Checks both password fields on the device, then sends the change through Account with the rest
 * of the profile copied from the signed-in customer. On success it updates the stored credentials
 * and closes; a rejected current password gets its own alert.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Changes the password; the server checks the current one.
/// </summary>
public partial class ChangePasswordViewModel : TalvabexViewModel, ICloseOnSignOut
{
    public ValidatableObject<string> CurrentPassword { get; } = new();
    public ValidatableObject<string> NewPassword { get; } = new();

    public ChangePasswordViewModel()
    {
        Title = "Change Password";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.ChangePassword);
    }

    [RelayCommand]
    async Task Cancel() => await Close();

    [RelayCommand]
    async Task ChangePassword()
    {
        // Errors from the previous attempt are cleared, so only this attempt's problems show.
        CurrentPassword.ClearErrors();
        NewPassword.ClearErrors();
        if (string.IsNullOrEmpty(CurrentPassword.Value))
        {
            CurrentPassword.AddError("Must enter your current password.");
        }
        // The new password goes through the shared customer password rules, and only the first
        // message is shown. The comparison with the current password runs only once those rules
        // pass.
        var result = Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest { Type = ValidationType.CustomerPassword, Object = NewPassword.Value });
        if (!result.IsValid)
        {
            NewPassword.AddError(result.Messages[0]);
        }
        else if (NewPassword.Value == CurrentPassword.Value)
        {
            NewPassword.AddError("The new password must differ from the current one.");
        }
        // Both fields are checked before this return, so each one shows its own error at the same
        // time.
        if (!CurrentPassword.IsValid || !NewPassword.IsValid)
        {
            return;
        }

        try
        {
            IsBusy = true;
            var customer = Account.Instance.Customer;
            // The update carries the customer's current name, phone and postal code along with the
            // two passwords.
            await Account.Instance.UpdateProfileAsync(new ProfileUpdate
            {
                Id = customer.Id,
                OldPassword = CurrentPassword.Value,
                NewPassword = NewPassword.Value,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                Phone = customer.Phone,
                PostalCode = customer.PostalCode
            });
            // Stored credentials change only after the server has accepted the update, so they
            // keep matching the account password.
            await Account.Instance.UpdateSavedCredentialsAsync(customer.Email, NewPassword.Value);
            ShowToast("Your password has been changed.");
            await Close();
        }
        catch (RestAuthException)
        {
            // A RestAuthException from the update is shown as a wrong password rather than as a
            // general error.
            ShowAlert("Error Changing Password", "Invalid password provided.", "OK");
        }
        catch (Exception ex)
        {
            HandleException(ex, "Error Changing Password");
        }
        finally
        {
            IsBusy = false;
        }
    }
}
