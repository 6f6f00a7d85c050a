/*
 * Collects a phone number for SMS two-factor setup, checks it and saves it into the customer's
 * profile. Initialize records the screen view and loads the full profile with DetailsAsync.
 * UpdateProfile validates PhoneNumber and either raises FailedValidation with the invalid fields
 * or calls DoUpdateProfile. DoUpdateProfile sends the loaded profile back with only the phone
 * number changed. After a successful save, the view closes and the static PhoneNumberUpdated event
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// View Model for the MFASMSSetupViewModel
/// </summary>
public partial class MFASMSSetupViewModel : TalvabexViewModel
{
    /// <summary>
    /// Set by LoadProfile and read by DoUpdateProfile to fill the update request, so a profile must
    /// be loaded before any save.
    /// </summary>
    private Customer _customerProfile;

    private readonly ICustomerClient _customerClient;

    /// <summary>
    /// Becomes true only once UpdateProfileAsync returns without throwing, and UpdateProfile reads
    /// it to decide whether to raise PhoneNumberUpdated.
    /// </summary>
    private bool _profileSaved;

    /// <summary>
    /// Static, so subscribers receive updates from every instance and are held by the type rather
    /// than by one view model.
    /// </summary>
    public static event EventHandler PhoneNumberUpdated;

    public MFASMSSetupViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;

        // Registering PhoneNumber lets AreAllFieldsValid clear and check it, and lets
        // UpdateProfile report it through FailedValidation.
        _validatableObjects.Add(PhoneNumber);

        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        Analytics.MeasureScreen(AnalyticsScreenNames.AddMFASMSPhone);

        await LoadProfile();
    }

    public async Task LoadProfile()
    {
        try
        {
            IsBusy = true;

            var response = await _customerClient.DetailsAsync(Account.Instance.Customer.Id);

            if (response.Data is not null)
            {
                _customerProfile = response.Data;
            }

            // Set even when response.Data is null, as long as the call did not throw.
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            HandleException(ex, "Update Profile Error");
        }
        finally
        {
            IsBusy = false;
        }
    }

    #region Validation & Events

    public event EventHandler<FailedValidationEventArgs> FailedValidation;

    private List<ValidatableObject<string>> _validatableObjects = new List<ValidatableObject<string>>();
    public IReadOnlyList<ValidatableObject<string>> ValidatableObjects => _validatableObjects;

    private ValidatableObject<string> _phoneNumber { get; set; } = new ValidatableObject<string>();
    public ValidatableObject<string> PhoneNumber => _phoneNumber;

    [RelayCommand]
    private async Task Cancel()
    {
        await Close();
    }

    [RelayCommand]
    private async Task UpdateProfile()
    {
        if (!AreAllFieldsValid())
        {
            if (FailedValidation != null)
            {
                // The list of failed fields is built only when a handler is attached, and the
                // method returns without saving in either case.
                var failedObjects = ValidatableObjects.Where(x => x.IsValid == false).ToList();
                FailedValidation(this, new FailedValidationEventArgs(failedObjects));
            }

            return;
        }

        await DoUpdateProfile();

        // Raised after DoUpdateProfile returns, and only when the save succeeded.
        if (_profileSaved)
        {
            PhoneNumberUpdated?.Invoke(this, new EventArgs());
        }
    }

    public async Task DoUpdateProfile()
    {
        try
        {
            IsBusy = true;
            _profileSaved = false;
            // Every field except Phone is copied from the loaded profile so the update keeps it
            // unchanged. Phone has all non-digits removed, for example "(555) 123-4567" becomes
            // "5551234567".
            var request = new ProfileUpdate
            {
                Id = _customerProfile.Id,
                FirstName = _customerProfile.FirstName,
                LastName = _customerProfile.LastName,
                Email = _customerProfile.Email,
                Gender = _customerProfile.Gender,
                BirthDate = _customerProfile.BirthDate,
                PostalCode = _customerProfile.PostalCode,
                Phone = Regex.Replace(PhoneNumber.Value, @"[^\d]", string.Empty),
            };

            await Account.Instance.UpdateProfileAsync(request);
            _profileSaved = true;
            // Close runs only after the save succeeded. If Close itself throws, _profileSaved is
            // still true, so UpdateProfile still raises PhoneNumberUpdated.
            await Close();
        }
        catch (Lanrovo.Web.Umbraco.Mobile.ApiClients.RestAuthException ex)
        {
            // An authentication failure from the API gets this fixed title and message, both
            // recorded on the view model and shown as an alert. Any other exception goes to
            // HandleException.
            var title = "Error Updating Profile";
            var message = "Invalid password provided.";
            SetViewModelException(ex, title, message);
            ShowAlert(title, message);
        }
        catch (Exception ex)
        {
            HandleException(ex, "Error Updating Profile", false);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool AreAllFieldsValid()
    {
        // Errors from the previous attempt are cleared first, so IsValid reflects only this check.
        foreach (var item in _validatableObjects)
        {
            item.ClearErrors();
        }

        var ValidationRequest = new ValidationRequest();

        #region PhoneNumber

        // A null or empty value gets a fixed message. Otherwise the shared PhoneNumber validator
        // runs, and only its first message is attached.
        if (string.IsNullOrEmpty(PhoneNumber.Value))
        {
            PhoneNumber.AddError(@"Must enter Phone Number.");
        }
        else
        {
            ValidationRequest.Type = ValidationType.PhoneNumber;
            ValidationRequest.Object = PhoneNumber.Value;
            var response = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(ValidationRequest);
            if (!response.IsValid)
            {
                PhoneNumber.AddError(response.Messages[0]);
            }
        }

        #endregion

        // True when no registered object has errors. With only PhoneNumber registered, this equals
        // PhoneNumber.IsValid.
        return _validatableObjects.Where(x => x.IsValid == false).Count() == 0;
    }

    #endregion
}
