/*
 * Backs the detail screen for one concession purchase or refund confirmation. Prepare takes the
 * confirmation passed in by navigation and copies its number, theater and optional bulletin into
 * observable properties. It then sets the title and asks the QR code service for a 175 by 175
 * image of the confirmation number. Most display properties are plain getters over
 * ConfirmationViewModel, so they depend on the change notification raised for every property at
 * the end of Prepare. Initialize reports the screen to analytics, and the QR code command opens
 * the barcode scan screen for the same order.
 */
using System;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ConcessionsConfirmationDetailViewModel : TalvabexViewModel<ConcessionsConfirmationDetailViewModel.Parameters>, ICloseOnSignOut
    {

        private IQrCodeService? _qrCodeService;

        /// <summary>
        /// Starts at -1 from the constructor, which marks that nothing is loaded yet, and holds the
        /// confirmation number once Prepare runs; the QR code encodes its decimal text.
        /// </summary>
        [ObservableProperty]
        private long _confirmationId;
        [ObservableProperty]
        private byte[] _qrCodeImageBytes;
        [ObservableProperty]
        private ConcessionConfirmationViewModel _confirmationViewModel;
        [ObservableProperty]
        private TheaterViewModel _theaterViewModel;
        /// <summary>
        /// Built only when the confirmation carries a bulletin; a null value hides the bulletin
        /// panel through ShowSIATBulletin.
        /// </summary>
        [ObservableProperty]
        private BulletinViewModel? _SIATBulletin;
        public bool ShowSIATBulletin
        {
            get { return SIATBulletin is not null; }
        }

        /// <summary>
        /// With no confirmation loaded the screen counts as a purchase, so IsPurchase is true and
        /// IsRefund false; once one is loaded the two are always opposites.
        /// </summary>
        public bool IsPurchase
        {
            get
            {
                return ConfirmationViewModel is null || !ConfirmationViewModel.Confirmation.IsRefund; 
            }
        }

        public bool IsRefund
        {
            get
            {
                return ConfirmationViewModel is not null && ConfirmationViewModel.Confirmation.IsRefund;
            }
        }

        /// <summary>
        /// The null-conditional chain yields null rather than a string when no confirmation is
        /// loaded; the format gives the full month name, the day without a leading zero and a
        /// four-digit year.
        /// </summary>
        public string? RefundDateString { get => ConfirmationViewModel?.Confirmation?.RefundDate.ToString("MMMM d, yyyy"); }

        public string? PurchaseDateString { get => ConfirmationViewModel?.Confirmation?.TransactionDate.ToString("MMMM d, yyyy"); }

        /// <summary>
        /// Unlike the plain date strings, this never returns null: with no confirmation the
        /// interpolated date is empty and the result is just " Purchase".
        /// </summary>
        public string? PurchaseHeaderDateString { get => $"{ConfirmationViewModel?.Confirmation?.TransactionDate.ToString("MMMM d, yyyy")} Purchase"; }

        public string? RefundHeaderDateString { get => $"{ConfirmationViewModel?.Confirmation?.RefundDate.ToString("MMMM d, yyyy")} Refund"; }

        /// <summary>
        /// "C" formats with the current culture's currency, so 4.5 shows as $4.50 under en-US.
        /// </summary>
        public string? PurchaseAmountString { get => ConfirmationViewModel?.Confirmation?.Amount.ToString("C"); }

        public string? TaxAmountString { get => ConfirmationViewModel?.Confirmation?.Tax.ToString("C"); }

        public string QRCodePanelHeader
        {
            get
            {
                if(IsPurchase)
                {
                    return "Confirmation Number";
                }

                return "Refund Number";
            }
        }

        public string QrCodeDirections
        {
            get
            {
                return ConfirmationViewModel?.QrCodeDirections;
            }
        }

        public string ConfirmationIdCaption
        {
            get
            {
                return $"{ConfirmationId}";
            }
        }

        public bool ShowConcessionsDeliveryFee
        {
            get
            {
                // Only a fee above zero shows the fee row.
                if (ConfirmationViewModel == null) return false;
                return ConfirmationViewModel.Confirmation.ConcessionsDeliveryFee > 0;
            }
        }

        public bool ShowCouponInfo
        {
            get
            {
                if (ConfirmationViewModel == null) return false;
                return ConfirmationViewModel.Confirmation.Coupons.Count > 0;
            }
        }


        public decimal ConcessionsDeliveryFee
        {
            get
            {
                if (ConfirmationViewModel == null) return 0m;
                return ConfirmationViewModel.Confirmation.ConcessionsDeliveryFee;
            }
        }

        public ConcessionsConfirmationDetailViewModel(IQrCodeService qrCodeService)
        {
            Title = "Confirmation";
            _confirmationId = -1;
            _qrCodeService = qrCodeService;
            this.AutoTrackTealiumPageView = true;
        }

        /// <summary>
        /// Only the work before the first await runs before Prepare returns to its caller.
        /// ConfirmationViewModel, ConfirmationId and Title are therefore already set when
        /// Initialize reads IsRefund, while the QR image arrives later. A null confirmation leaves
        /// every property at its default.
        /// </summary>
        public async override void Prepare(Parameters parameter)
        {
            if (parameter.ConfirmationViewModel != null)
            {
                ConfirmationViewModel = parameter.ConfirmationViewModel;
                ConfirmationId = ConfirmationViewModel.Confirmation.Confirmation;
                TheaterViewModel = Mobile.ViewModels.TheaterViewModel.FromBasicTheater(ConfirmationViewModel.Theater);

                if (ConfirmationViewModel.Confirmation.Bulletin != null)
                {
                    SIATBulletin = new BulletinViewModel(null) { TalvabexBulletin = ConfirmationViewModel.Confirmation.Bulletin, OnlyContent = true };
                }

                if (IsRefund)
                {
                    Title = "Refund Confirmation";
                }
                else
                {
                    Title = "Transaction Details";
                }

                try
                {
                    // A failure here is logged and traced and leaves QrCodeImageBytes unset.
                    var qrCodeImageBytes = await _qrCodeService.GetQrCodeBytesAsync(ConfirmationId.ToString(),175,175);
                    QrCodeImageBytes = qrCodeImageBytes;
                }
                catch(Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                    MobileApp.Instance.TraceError("ConcessionsConfirmationDetailViewModel", ex.ToString());
                }
                finally
                {
                    // Raised in finally so the computed getters above, which have no change
                    // notification of their own, refresh whether or not the QR request succeeded.
                    this.RaiseAllPropertiesChanged();
                }
            }
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            // Refunds and purchases are measured as different screens; only purchases also send a
            // Tealium page view.
            if (IsRefund)
            {
                Analytics.MeasureScreen(AnalyticsScreenNames.RefundConfirmation);
            }
            else
            {
                Analytics.MeasureScreen(AnalyticsScreenNames.TransactionsDetails);
                Services.Teal.TealiumService.TrackViewEventByPageName("transaction details");
            }
        }

        [RelayCommand]
        private async Task QRCodeSelected()
        {
            try
            {
                // A missing confirmation throws here and is only logged, so the tap does nothing.
                var parameter = new TicketBarcodeScanViewModel.Parameter
                {
                    ConfirmationNumber = ConfirmationViewModel.Confirmation.Confirmation,
                    OrderNumber = ConfirmationViewModel.Confirmation.OrderNumber,
                    SelectedTicketType = TicketBarcodeScanViewModel.TicketType.SIATTicket,
                    ShowtimeDate = ConfirmationViewModel.Confirmation.StartTime,
                    ShowTimeId = ConfirmationViewModel.Confirmation.ShowTimeId
                };
                await Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameter, true);
            }
            catch(Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Navigation argument; Prepare ignores it entirely when ConfirmationViewModel is null.
        /// </summary>
        public class Parameters
        {
            public ConcessionConfirmationViewModel ConfirmationViewModel { get; set; }
        }
    }
}
