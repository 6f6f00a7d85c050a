/*
 * Backs the purchase or refund detail screen for one ticket confirmation. Prepare copies the
 * passed confirmation into observable properties: id, view model, theater, refund header date,
 * concession fee message and an optional bulletin. It also sets the title by refund state and then
 * renders the confirmation id as a 175×175 QR code. Most read-only properties derive display
 * strings from ConfirmationViewModel.TicketConfirmation, formatting dates and currency with the
 * current culture. Initialize records a screen view chosen by refund state. QRCodeSelected opens
 * the barcode scan screen for the first showtime, pushing inside an existing modal stack or
 * opening a new modal.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class TicketConfirmationDetailViewModel : TalvabexViewModel<TicketConfirmationDetailViewModel.Parameters>, ICloseOnSignOut
{
    #region Private Fields

    private IQrCodeService _qrCodeService;

    [ObservableProperty]
    private long _confirmationId;

    [ObservableProperty]
    private byte[] _qrCodeImageBytes;

    [ObservableProperty]
    private TicketConfirmationViewModel _confirmationViewModel;

    [ObservableProperty]
    private TheaterViewModel _theaterViewModel;

    /// <summary>
    /// Setting TicketBulletin also raises a change notification for ShowTicketBulletin.
    /// </summary>
    [ObservableProperty] 
    [NotifyPropertyChangedFor(nameof(ShowTicketBulletin))]
    private BulletinViewModel _ticketBulletin;

    [ObservableProperty]
    private string _refundHeaderDateString;

    [ObservableProperty]
    private string _concessionFeeMessage;

    #endregion

    #region Constructors

    public TicketConfirmationDetailViewModel(IQrCodeService qrCodeService)
    {
        Title = "Confirmation";

        // ConfirmationId stays -1 if Prepare receives no confirmation, so ConfirmationIdCaption
        // then reads "-1".
        ConfirmationId = -1;
        _qrCodeService = qrCodeService;

        AutoTrackTealiumPageView = true;
    }

    #endregion

    #region Public Properties

    public bool ShowTicketBulletin => TicketBulletin != null;

    /// <summary>
    /// These two are complements; with no confirmation view model, IsPurchase is true and IsRefund
    /// is false, so the QR panel header reads "Confirmation Number".
    /// </summary>
    public bool IsPurchase => ConfirmationViewModel == null || !ConfirmationViewModel.TicketConfirmation.IsRefund;
    public bool IsRefund => ConfirmationViewModel != null && ConfirmationViewModel.TicketConfirmation.IsRefund;

    public string ConfirmationDescription => ConfirmationViewModel?.TicketConfirmation?.ConfirmationDescription;
    public string PaymentDescription => ConfirmationViewModel?.TicketConfirmation?.PaymentDescription;
    /// <summary>
    /// "MMMM d, yyyy" gives the full month name, the day without a leading zero and a four-digit
    /// year; with no confirmation the result is null.
    /// </summary>
    public string RefundDateString => ConfirmationViewModel?.TicketConfirmation?.RefundDate.ToString("MMMM d, yyyy");
    public string PurchaseDateString => ConfirmationViewModel?.TicketConfirmation?.TransactionDate.ToString("MMMM d, yyyy");
    /// <summary>
    /// With no confirmation the interpolation still yields " Purchase", with an empty date part.
    /// </summary>
    public string PurchaseHeaderDateString => $"{ConfirmationViewModel?.TicketConfirmation?.TransactionDate.ToString("MMMM d, yyyy")} Purchase";
    /// <summary>
    /// "hh:mm tt" is a 12-hour time with the culture's AM/PM designator.
    /// </summary>
    public string PurchaseFooterDateString => $"Your payments were successfully charged on {ConfirmationViewModel?.TicketConfirmation?.TransactionDate.ToString("MM/dd/yyyy")} at {ConfirmationViewModel?.TicketConfirmation?.TransactionDate.ToString("hh:mm tt")}";
    /// <summary>
    /// "C" formats the amount as currency in the current culture.
    /// </summary>
    public string PurchaseAmountString => ConfirmationViewModel?.TicketConfirmation?.Amount.ToString("C");

    public string QRCodePanelHeader => IsPurchase ? "Confirmation Number" : "Refund Number";

    public string QrCodeDirections => ConfirmationViewModel?.QrCodeDirections;

    public string ConfirmationIdCaption => $"{ConfirmationId}";

    #endregion

    #region Methods
    /// <summary>
    /// Does nothing when TicketConfirmation is null. As async void, Prepare returns at the QR
    /// await, so QrCodeImageBytes is set later through its change notification.
    /// </summary>
    public override async void Prepare(Parameters parameter)
    {
        if (parameter.TicketConfirmation != null)
        {
            var confirmation = parameter.TicketConfirmation;

            ConfirmationId = parameter.TicketConfirmation.Confirmation;
            ConfirmationViewModel = parameter.TicketConfirmation.ToViewModel(false);
            this.TheaterViewModel = TheaterViewModel.FromBasicTheater(parameter.TicketConfirmation.Theater);
            // Uses only the first refund entry; purchases get an empty string.
            RefundHeaderDateString = GetRefundDate(ConfirmationViewModel?.TicketConfirmation);
            ConcessionFeeMessage = ConfirmationViewModel.GetConcessionFeeMessage;

            if (confirmation.Bulletin != null)
            {
                // A bulletin is created only when the confirmation carries one; otherwise
                // TicketBulletin stays null and ShowTicketBulletin is false.
                TicketBulletin = new BulletinViewModel(null)
                {
                    TalvabexBulletin = confirmation.Bulletin,
                    OnlyContent = true
                };
            }

            // IsRefund is read after ConfirmationViewModel has been assigned, so the title follows
            // the new confirmation.
            if (IsRefund)
            {
                Title = "Refund Confirmation";
            }
            else
            {
                Title = "Transaction Details";
            }

            // A QR failure is logged and traced, leaving the image unset while the rest of the
            // screen keeps its values.
            try
            {
                var qrCode = await _qrCodeService.GetQrCodeBytesAsync(ConfirmationId.ToString(), 175, 175);
                QrCodeImageBytes = qrCode;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                MobileApp.Instance.TraceError(nameof(TicketConfirmationDetailViewModel), ex.ToString());
            }
        }
    }

    /// <summary>
    /// Returns an empty string unless the confirmation is a refund with at least one refund entry,
    /// in which case the first entry's date is followed by " Refund".
    /// </summary>
    private string GetRefundDate(Lanrovo.Web.Umbraco.Mobile.ApiModels.TicketConfirmation ticketConfirmation)
    {
        string result = string.Empty;

        if (ticketConfirmation?.Refunds != null && ticketConfirmation.IsRefund && ticketConfirmation.Refunds.Count > 0)
        {
            var refundConfirmation = ticketConfirmation.Refunds.FirstOrDefault();

            result = $"{refundConfirmation?.RefundDate.ToString("MMMM d, yyyy")} Refund";
        }

        return result;
    }

    public async override Task Initialize()
    {
        await base.Initialize();

        // The screen name depends on Prepare having already set ConfirmationViewModel; without it
        // the transactions-details name is used.
        if (IsRefund)
        {
            Analytics.MeasureScreen(AnalyticsScreenNames.RefundConfirmation);
        }
        else
        {
            Analytics.MeasureScreen(AnalyticsScreenNames.TransactionsDetails);
        }
    }

    #endregion

    #region Commands

    [RelayCommand]
    private async Task QRCodeSelected()
    {
        try
        {
            // Only the first showtime's id and start time go to the scan screen.
            var firstShowtime = ConfirmationViewModel.TicketConfirmation.Showtimes.FirstOrDefault();

            TicketBarcodeScanViewModel.Parameter parameter = new TicketBarcodeScanViewModel.Parameter
            {
                ConfirmationNumber = ConfirmationViewModel.TicketConfirmation.Confirmation,
                OrderNumber = ConfirmationViewModel.TicketConfirmation.OrderNumber,
                ShowTimeId = firstShowtime.ShowTimeId,
                ShowtimeDate = firstShowtime.StartTime,
                SelectedTicketType = TicketBarcodeScanViewModel.TicketType.MovieTicket
            };

            // Inside an existing modal stack the scan screen is pushed onto it; otherwise it opens
            // as a new modal.
            if (_navService.ModalNavigationExists)
            {
                await Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter, true);
            }
            else
            {
                await NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter, true);
            }
        }
        catch (Exception ex)
        {
            // Navigation failures, including those from building the parameter, are logged and
            // swallowed, so the tap has no visible effect.
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Navigation input carrying the confirmation that Prepare reads.
    /// </summary>
    public class Parameters
    {
        public TicketConfirmation TicketConfirmation { get; set; }
    }
    #endregion
}
