/*
 * Collects a shipping address for a reward that arrives as JSON, prefilled from the customer's
 * saved shipping address when one exists. Prepare must run before Initialize: it restores the
 * reward and seeds the name, which Initialize may then overwrite with the saved address. Continue
 * validates every field and builds an Address. It then passes the reward, the address and the
 * save-address choice to the review screen as JSON strings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shipping address form for a shippable reward. It starts from the member's saved shipping
/// address; once every field checks out the review screen shows the address and redeems.
/// </summary>
public partial class LoyaltyShippingAddressViewModel : LoyaltyCustomerRewardBaseViewModel<LoyaltyShippingAddressViewModel.Parameters>, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;

    [ObservableProperty]
    string _selectedState;

    /// <summary>
    /// Defaults to on. The value is only handed on to the review screen.
    /// </summary>
    [ObservableProperty]
    bool _saveShippingAddress = true;

    public LoyaltyShippingAddressViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Shipping Address";
        AutoTrackTealiumPageView = true;
    }

    public ValidatableObject<string> Name { get; } = new();
    public ValidatableObject<string> AddressLine1 { get; } = new();
    public ValidatableObject<string> AddressLine2 { get; } = new();
    public ValidatableObject<string> City { get; } = new();
    public ValidatableObject<string> PostalCode { get; } = new();

    /// <summary>
    /// The picker choices, 51 two-letter codes covering the US states and DC. A saved state is
    /// matched against these.
    /// </summary>
    public List<string> StateList { get; } = new()
    {
        "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS", "KY", "LA",
        "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC", "ND", "OH", "OK", "OR",
        "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY"
    };

    public override void Prepare(Parameters parameters)
    {
        // Expects non-null parameters carrying the reward as JSON.
        CustomerReward = JsonConvert.DeserializeObject<LoyaltyCustomerReward>(parameters.RewardJson);
        // Seeds the name as first and last name joined by a space. With no customer the result is
        // a lone space, and Trim turns it into an empty string.
        Name.Value = $"{Account.Instance?.Customer?.FirstName} {Account.Instance?.Customer?.LastName}".Trim();
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// A saved shipping address fills the form; without one (or offline) the form keeps the name.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        try
        {
            var saved = (await _customerClient.AddressAsync(Account.Instance.Customer.Id, AddressType.Shipping))?.Data;
            // A saved record without a first address line counts as no address, so the prefilled
            // name stays in place.
            if (saved != null && !string.IsNullOrWhiteSpace(saved.AddressLine1))
            {
                Name.Value = saved.Name;
                AddressLine1.Value = saved.AddressLine1;
                AddressLine2.Value = saved.AddressLine2;
                City.Value = saved.City;
                PostalCode.Value = saved.Zip;
                // The saved state is trimmed and matched case-insensitively, so " ca " selects CA.
                // A value not in the list leaves the picker empty.
                SelectedState = StateList.FirstOrDefault(s => s.Equals(saved.State?.Trim(), StringComparison.OrdinalIgnoreCase));
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the form stays usable for manual entry.
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    async Task Continue()
    {
        // Uses & rather than && so every check runs and every invalid field shows its error at
        // once, not only the first.
        var valid = Name.Check(ValidationType.Name)
            & AddressLine1.Check(ValidationType.Addressline1)
            & City.Check(ValidationType.City)
            & PostalCode.Check(ValidationType.ZipCode);
        // The state picker has no ValidatableObject, so a missing state is reported with an alert
        // instead of a field error.
        if (string.IsNullOrEmpty(SelectedState))
        {
            valid = false;
            ShowAlert("Shipping Address", "Please select a state.");
        }
        if (!valid)
        {
            return;
        }

        // AddressLine2 was not checked and may be null, hence the null-conditional Trim. The other
        // fields passed their checks above.
        var address = new Address
        {
            Name = Name.Value.Trim(),
            AddressLine1 = AddressLine1.Value.Trim(),
            AddressLine2 = AddressLine2.Value?.Trim(),
            City = City.Value.Trim(),
            State = SelectedState,
            Zip = PostalCode.Value.Trim()
        };
        // The reward and the address travel as JSON strings, the same way this screen received the
        // reward.
        await Navigate<LoyaltyShippingReviewViewModel, LoyaltyShippingReviewViewModel.Parameters>(new LoyaltyShippingReviewViewModel.Parameters
        {
            RewardJson = JsonConvert.SerializeObject(CustomerReward),
            ShippingAddressJson = JsonConvert.SerializeObject(address),
            SaveAddress = SaveShippingAddress
        });
    }

    public static Task Show(TalvabexViewModel viewModel, Parameters parameters)
        => viewModel.Navigate<LoyaltyShippingAddressViewModel, Parameters>(parameters, true);

    public class Parameters
    {
        /// <summary>
        /// The reward serialized as JSON; Prepare deserializes it into a LoyaltyCustomerReward.
        /// </summary>
        public string RewardJson { get; set; }
    }
}
