/*
 * Loads the shipping address on file into validated fields and a state picker. Save checks the
 * edit, trims each value and sends it through ICustomerClient; on success it sends a
 * RefreshMessage flagged ProfileEdited and closes. A failed load is reported by HandleException
 * and leaves the fields as they were.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Edits the address rewards are shipped to, starting from the one on file.
/// </summary>
public partial class ChangeShippingAddressViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;

    public ValidatableObject<string> Name { get; } = new();
    public ValidatableObject<string> AddressLine1 { get; } = new();
    public ValidatableObject<string> AddressLine2 { get; } = new();
    public ValidatableObject<string> City { get; } = new();
    public ValidatableObject<string> ZipCode { get; } = new();

    /// <summary>
    /// The 51 codes come from one space-separated string, DC included, in the order the picker
    /// lists them.
    /// </summary>
    public List<string> ListOfUSStates { get; } =
        "AL AK AZ AR CA CO CT DE DC FL GA HI ID IL IN IA KS KY LA ME MD MA MI MN MS MO MT NE NV NH NJ NM NY NC ND OH OK OR PA RI SC SD TN TX UT VT VA WA WV WI WY"
            .Split(' ').ToList();

    /// <summary>
    /// Holds the chosen code; the save checks only that it is not empty, not that it appears in the
    /// list.
    /// </summary>
    [ObservableProperty] string selectedState;

    public ChangeShippingAddressViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Shipping Address";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.ChangeShippingAddress);
        try
        {
            // A null response or null data leaves every field as it was.
            var address = (await _customerClient.AddressAsync(Account.Instance.Customer.Id, AddressType.Shipping))?.Data;
            if (address != null)
            {
                Name.Value = address.Name;
                AddressLine1.Value = address.AddressLine1;
                AddressLine2.Value = address.AddressLine2;
                City.Value = address.City;
                SelectedState = address.State;
                ZipCode.Value = address.Zip;
            }
        }
        catch (Exception ex)
        {
            HandleException(ex, "Shipping Address");
        }
    }

    [RelayCommand]
    async Task Cancel() => await Close();

    [RelayCommand]
    async Task SaveShippingAddress()
    {
        // The non-short-circuit & runs every Check, so each invalid field shows its error in one
        // pass instead of stopping at the first. AddressLine2 is not checked.
        bool valid = Check(Name, ValidationType.Name) & Check(AddressLine1, ValidationType.Addressline1)
            & Check(City, ValidationType.City) & Check(ZipCode, ValidationType.ZipCode);
        // A missing state alerts and returns before the field results are looked at, although
        // those fields already carry their errors by this point.
        if (string.IsNullOrEmpty(SelectedState))
        {
            ShowAlert("Shipping Address", "Please choose a state.", "OK");
            return;
        }
        if (!valid)
        {
            return;
        }

        try
        {
            IsBusy = true;
            // AddressLine2 may be null, so it alone is trimmed with ?.
            var saved = await _customerClient.UpdateAddress(new Address
            {
                Name = Name.Value.Trim(),
                AddressLine1 = AddressLine1.Value.Trim(),
                AddressLine2 = AddressLine2.Value?.Trim(),
                City = City.Value.Trim(),
                State = SelectedState,
                Zip = ZipCode.Value.Trim()
            });
            // Anything other than a Data value of true counts as failure. The server's
            // FriendlyStatusMessages is shown when present, otherwise a fixed message.
            if (saved?.Data != true)
            {
                ShowAlert("Shipping Address", saved?.FriendlyStatusMessages ?? "Unable to save the address.", "OK");
                return;
            }
            // The ProfileEdited refresh is sent before closing, so listeners can reload the
            // address.
            WeakReferenceMessenger.Default.Send(new RefreshMessage(RefreshFlag.ProfileEdited));
            await Close();
        }
        catch (Exception ex)
        {
            HandleException(ex, "Shipping Address");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Clears the field's old errors and validates its raw value with the shared rules. On failure
    /// it adds only the first message, then returns the outcome.
    /// </summary>
    static bool Check(ValidatableObject<string> field, ValidationType type)
    {
        field.ClearErrors();
        var result = Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest { Type = type, Object = field.Value });
        if (!result.IsValid)
        {
            field.AddError(result.Messages[0]);
        }
        return result.IsValid;
    }
}
