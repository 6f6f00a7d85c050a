/*
 * Loads the customer's default payment method and, for subscription members only, the membership
 * billing info. It exposes display text and visibility flags derived from both. Load runs on
 * Initialize, from the try-again command, and on either payment-updated message until Stop
 * unregisters the view model. The edit commands open the default card editor, web or in-app
 * depending on the setting, or the membership payment editor.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The default card and, for Movie Club members, the membership's card; each opens its editor and
/// the list reloads when either changes.
/// </summary>
public partial class SavedPaymentsViewModel : TalvabexViewModel, ICloseOnSignOut
{
    readonly ICustomerClient _customerClient;
    readonly ISubscriptionsClient _subscriptionsClient;

    /// <summary>
    /// Changing the method raises all four properties derived from it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(DefaultCardType), nameof(DefaultPaymentTitle), nameof(DefaultCreditCardImageName), nameof(IsDefaultCardImageVisible))]
    PaymentMethod defaultPaymentMethod;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowMCPaymentInfo), nameof(IsSubscriptionCardImageVisible))]
    ManageMembershipInfo manageMembershipInfo;

    /// <summary>
    /// With no saved method, the title becomes the prompt to add one.
    /// </summary>
    public string DefaultPaymentTitle => DefaultPaymentMethod?.CardNumberMasked ?? "Add a payment method";
    public string DefaultCardType => DefaultPaymentMethod?.CardType ?? string.Empty;
    /// <summary>
    /// The card type doubles as the image name and is empty when no method is saved.
    /// </summary>
    public string DefaultCreditCardImageName => DefaultCardType;
    public bool IsDefaultCardImageVisible => !string.IsNullOrEmpty(DefaultPaymentMethod?.CardNumberMasked);
    /// <summary>
    /// Membership info alone is not enough: the account status must also report a subscription
    /// membership at the time this is read.
    /// </summary>
    public bool ShowMCPaymentInfo => ManageMembershipInfo != null && Account.Instance.CustomerAcctStatus?.HasSubscriptionMembership == true;
    public bool IsSubscriptionCardImageVisible => !string.IsNullOrEmpty(ManageMembershipInfo?.BillingPaymentType);

    public SavedPaymentsViewModel(ICustomerClient customerClient, ISubscriptionsClient subscriptionsClient)
    {
        _customerClient = customerClient;
        _subscriptionsClient = subscriptionsClient;
        Title = "Saved Payment Methods";
        TryAgainCommand = SetupAsyncCommand(Load);
        WeakReferenceMessenger.Default.Register<PaymentMethodUpdatedMessage>(this, (r, m) => _ = Load());
        WeakReferenceMessenger.Default.Register<SubscriptionPaymentUpdatedMessage>(this, (r, m) => _ = Load());
    }

    public override async Task Initialize()
    {
        await base.Initialize();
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
            ShowTryAgain = false;
            var customerId = Account.Instance.Customer.Id;
            DefaultPaymentMethod = (await _customerClient.GetPaymentMethod(customerId))?.Data;
            // For non-members the membership call is skipped, and any earlier info is cleared to
            // null.
            ManageMembershipInfo = Account.Instance.CustomerAcctStatus?.HasSubscriptionMembership == true
                ? (await _subscriptionsClient.GetManageMembershipInfo(customerId))?.Data
                : null;
            // Set only after both calls succeed.
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            // A failure in either call is reported with the inline error style.
            HandleException(ex, "Saved Payment Methods", false, HandleExceptionType.InLineError);
        }
    }

    /// <summary>
    /// The web form replaces the in-app card form when the setting turns it on.
    /// </summary>
    [RelayCommand]
    Task EditDefaultPayment() => MobileApp.Instance.Settings.EnableEditDefaultPaymentWebView
        ? Navigate<EditDefaultPaymentWebViewModel>(true)
        : Navigate<EditDefaultPaymentViewModel>(true);

    [RelayCommand]
    Task EditSubscriptionPayment() => Navigate<SubscriptionsEditPaymentViewModel>(true);
}
