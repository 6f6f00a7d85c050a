/*
 * Shows one food and drink order. Prepare stores the email, the confirmation number and whether
 * the screen follows checkout. Initialize checks those values and calls LoadConfirmation, which
 * fetches the order, builds its view models, saves it on the device and loads the QR code. After a
 * purchase it also refreshes the account and reports the sale. The Show* properties are computed
 * from state kept by the base class, so LoadConfirmation raises every property change when it
 * ends, whether it succeeded or not.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Facebook;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The food and drink order after checkout, or looked up later: order number, QR code, theatre,
/// items and how the order is fulfilled.
/// </summary>
public partial class BuyConcessionsConfirmationViewModel : BuyBaseConfirmationViewModel, ITalvabexViewModel<BuyBaseConfirmationViewModel.Parameters>, ICloseOnSignOut
{
    /// <summary>
    /// Resolved from the service locator in the constructor rather than injected.
    /// </summary>
    readonly ICustomerClient _customerClient;

    [ObservableProperty] TheaterViewModel theaterViewModel;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowSIATBulletin))]
    BulletinViewModel sIATBulletin;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowConfirmationLayout))]
    bool confirmationLoaded;

    /// <summary>
    /// Null when the base confirmation is missing or is of another type, which keeps the
    /// confirmation layout hidden.
    /// </summary>
    public ConcessionConfirmationViewModel ConcessionsConfirmationViewModel => ConfirmationViewModel as ConcessionConfirmationViewModel;
    public bool ShowSIATBulletin => SIATBulletin?.ShowBulletin == true;
    /// <summary>
    /// Three things must all hold: a load has finished, the order is a concession order, and the
    /// retry layout is not showing.
    /// </summary>
    public bool ShowConfirmationLayout => ConfirmationLoaded && ConcessionsConfirmationViewModel != null && !ShowLoadErrorLayout;
    /// <summary>
    /// The sign-in prompt appears only on the checkout path, and only for a guest.
    /// </summary>
    public bool ShowSignInLayout => ShowConfirmationLayout && PurchaseCompletion && !Account.Instance.IsLoggedIn;
    public string ConfirmationHeader => IsRefund ? "Your food and drink order was refunded" : "Your food and drink order is confirmed";

    public BuyConcessionsConfirmationViewModel(IQrCodeService qrCodeService, IFacebook facebook, ITalvabexAppInfo appInfo, IDataService dataService)
        : base(qrCodeService, facebook, appInfo, dataService)
    {
        _customerClient = ServiceHelper.GetService<ICustomerClient>();
        Title = "Confirmation";
    }

    public void Prepare(Parameters parameter)
    {
        // A null parameter or a confirmation number of -1 leaves the stored email, number and
        // checkout flag as they were. Initialize then decides whether there is anything to show.
        if (parameter == null || parameter.ConfirmationId == -1)
        {
            return;
        }
        EmailId = parameter.EmailId;
        ConfirmationId = parameter.ConfirmationId;
        PurchaseCompletion = parameter.PurchaseCompletion;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.BuySIATConfirmation);

        // Without a usable number or email there is nothing to fetch, so an alert is shown and OK
        // closes the screen.
        if (ConfirmationId == -1 || string.IsNullOrEmpty(EmailId))
        {
            ShowAlert("Error", () => _ = Close(), "Unable to display the food and drink order at this time.", "OK");
            return;
        }
        await LoadConfirmation();
    }

    /// <summary>
    /// A missing order closes the screen after an alert. A failed call right after checkout shows
    /// the retry layout; a failed lookup of an earlier order goes through HandleException.
    /// </summary>
    public async Task LoadConfirmation()
    {
        IsBusy = true;
        ShowLoadErrorLayout = false;
        try
        {
            ShowProgress("Loading...");
            var response = await _customerClient.ConcessionConfirmationAsync(EmailId, ConfirmationId);
            // A null response, missing data or a confirmation number of 0 all count as no order.
            if (response?.Data == null || response.Data.Confirmation == 0)
            {
                ShowAlert("Food & Drink Order", () => _ = Close(), "Unable to load the food and drink order at this time.", "OK");
                return;
            }

            var confirmation = response.Data;
            Title = confirmation.IsRefund ? "Refund Confirmation" : "Your Order";
            ConfirmationViewModel = confirmation.ToViewModel();
            Account.Instance.SaveConcessionsConfirmationLocally(confirmation);
            TheaterViewModel = TheaterViewModel.FromBasicTheater(confirmation.Theater);
            if (confirmation.Bulletin != null)
            {
                // The previous bulletin is stopped before it is replaced, which is the same
                // cleanup Stop does when the screen leaves.
                SIATBulletin?.Stop();
                SIATBulletin = new BulletinViewModel(null) { TalvabexBulletin = confirmation.Bulletin, OnlyContent = true };
            }
            // The QR code is loaded before ConfirmationLoaded turns true, so the layout appears
            // with its code already in place.
            await LoadQrCode();
            ConfirmationLoaded = true;

            // These steps run only on the checkout path, not when an earlier order is looked up.
            // The account summary is refreshed, other screens get a TicketPurchasedMessage, and
            // the sale is recorded under the customer id or "Guest".
            if (PurchaseCompletion)
            {
                await Account.Instance.RefreshAccountSummary(false);
                WeakReferenceMessenger.Default.Send(new TicketPurchasedMessage());
                Analytics.MeasureEvent("Purchase SIAT", new Dictionary<string, string>
                {
                    { "CustomerId", Account.Instance.IsLoggedIn ? Account.Instance.Customer.Id.ToString() : "Guest" },
                    { "TotalTransactionAmount", confirmation.Amount.ToString() }
                });
            }
        }
        catch (Exception e)
        {
            if (PurchaseCompletion)
            {
                // The exception is kept in ServiceCallException and logged before the retry layout
                // shows.
                ServiceCallException = e;
                MobileApp.Instance.LogException(e);
                ShowLoadErrorLayout = true;
            }
            else
            {
                HandleException(e, "Loading Food & Drink Order");
            }
        }
        finally
        {
            DismissProgress();
            IsBusy = false;
            // The Show* properties and the header have no change notifications of their own, so
            // every binding is refreshed here. This covers success, failure and the early return
            // after the no-order alert.
            RaiseAllPropertiesChanged();
        }
    }

    /// <summary>
    /// The argument is ignored; the reload uses the stored email and confirmation number.
    /// </summary>
    [RelayCommand]
    Task RetryLoadConfirmation(long confirmationId) => LoadConfirmation();

    [RelayCommand]
    async Task QRCodeSelected(long confirmationId)
    {
        // The argument is ignored and the barcode screen gets the loaded order's numbers. A
        // missing or refunded order opens nothing.
        var confirmation = ConcessionsConfirmationViewModel?.Confirmation;
        if (confirmation == null || confirmation.IsRefund)
        {
            return;
        }
        var parameter = new TicketBarcodeScanViewModel.Parameter
        {
            ConfirmationNumber = confirmation.Confirmation,
            OrderNumber = confirmation.OrderNumber,
            SelectedTicketType = TicketBarcodeScanViewModel.TicketType.SIATTicket,
            ShowtimeDate = confirmation.StartTime,
            ShowTimeId = confirmation.ShowTimeId
        };
        // Inside an open modal the barcode screen is pushed onto it; otherwise it opens as a new
        // modal.
        if (ModalNavigationExists)
        {
            await Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter);
        }
        else
        {
            await NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter);
        }
    }

    [RelayCommand]
    async Task ShowMap()
    {
        var theater = TheaterViewModel?.Theater;
        if (theater != null)
        {
            await Map.Default.OpenAsync(theater.Latitude, theater.Longitude, new MapLaunchOptions { Name = theater.Name });
        }
    }

    public override void Stop()
    {
        base.Stop();
        // The bulletin is stopped together with the screen.
        SIATBulletin?.Stop();
    }
}
