/*
 * Loads the signed-in customer's details and shipping address through the customer client and
 * turns them into display text. Load runs on Initialize, from the try-again command, and whenever
 * a RefreshMessage arrives, until Stop unregisters the view model from the messenger. Both calls
 * use Account.Instance.Customer.Id, so Load needs a signed-in customer. Email and password changes
 * go through the 2FA check before their editors open.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Profile, email, password and shipping address at a glance, each opening its editor; reloads
/// when an editor saves.
/// </summary>
public partial class PersonalInformationViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;

    /// <summary>
    /// Setting this through the generated property also raises change notification for
    /// CustomerDetailsFormatted, which has no backing field of its own.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(CustomerDetailsFormatted))] Customer customerDetails;
    /// <summary>
    /// Changing the address also raises HasShippingAddress and ShippingAddressFormatted, since both
    /// are computed from it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasShippingAddress), nameof(ShippingAddressFormatted))] Address shippingAddress;

    /// <summary>
    /// Joins name, phone and postal code with newlines and drops blank lines, so a customer with no
    /// phone gets two lines. If both names are missing, the name line is a lone space, which
    /// IsNullOrWhiteSpace drops.
    /// </summary>
    public string CustomerDetailsFormatted => CustomerDetails == null ? string.Empty
        : string.Join("\n", new[] { $"{CustomerDetails.FirstName} {CustomerDetails.LastName}", CustomerDetails.Phone, CustomerDetails.PostalCode }
            .Where(line => !string.IsNullOrWhiteSpace(line)));
    /// <summary>
    /// An address counts as present only when its first line has text, so a returned address with
    /// an empty first line is treated as none.
    /// </summary>
    public bool HasShippingAddress => !string.IsNullOrWhiteSpace(ShippingAddress?.AddressLine1);
    /// <summary>
    /// The city line is always built, so a missing city gives ", CA 90210". Only lines that are
    /// wholly blank are left out.
    /// </summary>
    public string ShippingAddressFormatted => !HasShippingAddress ? string.Empty
        : string.Join("\n", new[] { ShippingAddress.Name, ShippingAddress.AddressLine1, ShippingAddress.AddressLine2, $"{ShippingAddress.City}, {ShippingAddress.State} {ShippingAddress.Zip}" }
            .Where(line => !string.IsNullOrWhiteSpace(line)));
    public string DeleteAccountText => "Delete Account";

    public PersonalInformationViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;
        Title = "Personal Information";
        AutoTrackTealiumPageView = true;
        TryAgainCommand = SetupAsyncCommand(Load);
        // The handler discards Load's task, so errors are dealt with inside Load itself.
        WeakReferenceMessenger.Default.Register<RefreshMessage>(this, (r, m) => _ = Load());
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.PersonalInformation);
        await Load();
    }

    public override void Stop()
    {
        base.Stop();
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    async Task Load()
    {
        try
        {
            // Hidden before each attempt so that a previous failure's try-again state does not
            // linger once a retry succeeds.
            ShowTryAgain = false;
            var id = Account.Instance.Customer.Id;
            // The null-conditional leaves CustomerDetails null when no response comes back, and
            // the formatted text then shows as empty.
            CustomerDetails = (await _customerClient.DetailsAsync(id))?.Data;
            // Runs only after the details call completes. If the details call throws, the address
            // keeps its previous value.
            ShippingAddress = (await _customerClient.AddressAsync(id, AddressType.Shipping))?.Data;
        }
        catch (Exception ex)
        {
            // A failure from either call is reported with the InLineError style rather than ending
            // the page.
            HandleException(ex, "Personal Information", false, HandleExceptionType.InLineError);
        }
    }

    [RelayCommand]
    Task GoToEditProfile() => Navigate<UpdateProfileViewModel>(true);

    [RelayCommand]
    Task GoToEditEmail() => VerifyThenNavigate<UpdateEmailViewModel>(MustBeLoggedInPages.ChangeEmail);

    [RelayCommand]
    Task GoToChangePassword() => VerifyThenNavigate<ChangePasswordViewModel>(MustBeLoggedInPages.ChangePassword);

    [RelayCommand]
    Task GoToChangeShippingAddress() => NavigateModal<ChangeShippingAddressViewModel>();

    [RelayCommand]
    Task DeleteAccount() => Navigate<AccountDeleteViewModel>(true);

    /// <summary>
    /// Customers enrolled in 2FA confirm a code first; the verify screen then opens the editor.
    /// </summary>
    Task VerifyThenNavigate<TViewModel>(MustBeLoggedInPages page) where TViewModel : class, ITalvabexViewModel
        => Account.Instance.Customer.MFAEnrolled
            ? NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(new MFAVerifyViewModel.Parameters { verifyMode = MFAVerifyMode.AccountInfoChange, RequestedBy = page })
            : NavigateModal<TViewModel>();
}
