/*
 * Exposes a concession purchase confirmation for data binding by casting the base class's
 * PurchaseConfirmation to ConcessionConfirmation and deriving display text, flags and images from
 * it. Most getters fall back to empty text or false when no confirmation is present. Three
 * observable collections hold the original items, the adjusted items and any partial refunds. The
 * constructor creates each one and passes it to MakeThreadSafe, and the caption, item list and
 * image are all derived from the adjusted items. QrCodeDirections stays unset until
 * SetQrCodeDirections is called, and ShowConcessionsBarCode opens the barcode screen for the
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ConcessionConfirmationViewModel : PurchaseConfirmationViewModel
    {
        [ObservableProperty]
        private ObservableRangeCollection<ConfirmationConcessionItemViewModel> _originalConcessionItems;

        [ObservableProperty]
        private ObservableRangeCollection<ConfirmationConcessionItemViewModel> _adjustedConcessionItems;

        /// <summary>
        /// Replacing PartialRefunds raises a change notice for HasPartialRefund only.
        /// ShowPartialRefunds and ShowOldFullRefundMethod get no notice from here.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(HasPartialRefund))]
        private ObservableRangeCollection<RefundConfirmationViewModel> _partialRefunds;

        public ConcessionConfirmation Confirmation
        {
            get
            {
                // The "as" cast yields null when PurchaseConfirmation is some other type, so every
                // getter then behaves as if no confirmation were present.
                return PurchaseConfirmation as ConcessionConfirmation;
            }
        }

        public string MovieImageUrl
        {
            get { return Confirmation == null ? string.Empty : Confirmation.MovieImageUrl; }
        }

        public bool ShowCouponInfo
        {
            get { return Coupons.Count > 0; }
        }

        public List<Coupon> Coupons
        {
            // Reading this with no confirmation gives an empty list.
            get { return Confirmation?.Coupons == null ? [] : Confirmation.Coupons; }
        }

        public string OrderNumber
        {
            get { return Confirmation == null ? string.Empty : Confirmation.OrderNumber; }
        }

        public bool HasOrderNumber
        {
            get { return Confirmation == null ? false : !string.IsNullOrEmpty(Confirmation.OrderNumber); }
        }

        public bool ShowSubscriptionSavings
        {
            // With no confirmation, the lifted comparison of null with 0 is false.
            get { return Confirmation?.SubscriptionsSavings.Count > 0; }
        }

        public bool ShowConcessionsInstructions
        {
            get
            {
                return Confirmation?.ConcessionInstructionHeader != null && Confirmation?.ConcessionInstruction != null;
            }
        }

        public string FulfillmentMessage
        {
            get
            {
                // Delivery to seat takes priority. Next, an order number gives a pickup message
                // with the pickup time in the short "t" time format. Only when neither applies is
                // the server's fulfillment message returned.
                if(IsDeliveryToSeat)
                {
                    return $"Delivery to Seat {Confirmation.ConcessionDeliveryMessage}";
                };
                if(HasOrderNumber)
                {
                    return $"Guest Pick Up {Confirmation.PickupTime.ToString("t")}";
                };
                return Confirmation.ConcessionFulfillmentMessage;
            }
        }

        public bool IsDeliveryToSeat
        {
            get
            {
                // Only fulfillment type id 1 makes this true.
                return Confirmation == null ? false : Confirmation.FulFillmentTypeId == 1;
            }
        }
        public string ConcessionCaption
        {
            get
            {
                // The caption sums the quantities of the adjusted items. For example, items with
                // quantities 2 and 1 give "Food & Drink Order (3)", and an empty collection gives
                // "(0)".
                return $"Food & Drink Order ({AdjustedConcessionItems?.Sum(x => x.ConcessionItem.Quantity)})";
            }
        }
        public string ConcessionListString
        {
            get
            {
                string itemList = string.Empty;

                if (AdjustedConcessionItems != null && AdjustedConcessionItems.Count > 0)
                {
                    for (int i = 0; i < AdjustedConcessionItems.Count; i++)
                    {                       
                        // A separator is added after every item except the last. Three items A, B
                        // and C give "A, B, C", and one item gives just its text.
                        itemList += i < AdjustedConcessionItems.Count - 1 ? AdjustedConcessionItems[i].FormattedLineItemAlt + ", " : AdjustedConcessionItems[i].FormattedLineItemAlt;
                    }
                }

                return itemList;
            }
        }

        public string ConcessionImageUrl
        {
            get
            {
                string itemUrl = string.Empty;

                if (AdjustedConcessionItems != null && AdjustedConcessionItems.Count > 0)
                {
                    foreach (ConfirmationConcessionItemViewModel item in AdjustedConcessionItems)
                    {
                        // The first item whose URL is non-null and non-empty wins, and later items
                        // cannot overwrite it. An empty-string URL lets a later item still fill
                        // the value.
                        if (string.IsNullOrEmpty(itemUrl) && item.ConcessionItem.ConcessionItemImageUrl != null)
                        {
                            itemUrl = item.ConcessionItem.ConcessionItemImageUrl;
                        }
                    }

                    // for when concession images are not available
                    if (string.IsNullOrWhiteSpace(itemUrl))
                    {
                        // The placeholder applies only when items exist. An empty or null
                        // collection returns an empty string.
                        itemUrl = App.Current.NamedResources.posterPlaceholder;
                    }
                }

                return itemUrl;
            }
        }

        public bool ShowConcessionsDeliveryFee
        {
            get { return IsDeliveryToSeat; }
        }
        public string ConcessionsDeliveryFeeString
        {
            // The "C" format uses the current culture's currency format. With no confirmation this
            // returns null.
            get { return Confirmation?.ConcessionsDeliveryFee.ToString("C"); }
        }
        public string ShowtimeString
        {
            get { return Confirmation?.StartTime.FormatShowtime(); }
        }
        public string ShowtimeTheaterString
        {
            // With no confirmation both parts are null and the result is just " at ".
            get { return Confirmation?.StartTime.FormatShowtimeTime() + " at " + Confirmation?.Theater.Name; }
        }

        public BasicTheater Theater
        {
            get { return Confirmation?.Theater; }
        }

        public bool HasPartialRefund
        {
            get { return PartialRefunds?.Count > 0; }
        }

        public bool ShowOldFullRefundMethod
        {
            // This reads PartialRefunds.Count directly, relying on the constructor having created
            // the collection.
            get { return IsRefund && PartialRefunds.Count < 1; }
        }

        public bool ShowPartialRefunds
        {
            get
            {
                // In every branch the result equals HasPartialRefund: it is true exactly when
                // PartialRefunds has at least one entry, whatever IsRefund is.
                if (IsRefund && PartialRefunds.Count > 0)
                   return true;
                if (IsRefund && PartialRefunds.Count < 1)
                    return false;
                if (HasPartialRefund)
                    return true;
                else 
                    return false;
            }
        }

        public string QrCodeDirections { get; protected set; }

        public void SetQrCodeDirections()
        {
            if (Confirmation != null)
            {
                if (IsDeliveryToSeat)
                {
                    QrCodeDirections = "Your food will be delivered to your seat " + Confirmation.ConcessionDeliveryMessage;
                }
                else
                {
                    QrCodeDirections = "Pick up your order at your theatre's designated concession counter or pick-up rack using your order number or QR code.";
                }
            }
            else
            {
                QrCodeDirections = string.Empty;
            }
            // QrCodeDirections is a plain auto-property, so bindings learn of the new text only
            // through this explicit notice.
            RaisePropertyChanged(nameof(QrCodeDirections));
        }

        [RelayCommand]

        async Task ShowConcessionsBarCode()
        {
            try
            {
                var model = new TicketBarcodeScanViewModel.Parameter()
                {
                    ConfirmationNumber = Confirmation.Confirmation,
                    OrderNumber = Confirmation.OrderNumber,
                    SelectedTicketType = TicketBarcodeScanViewModel.TicketType.SIATTicket,
                    ShowtimeDate = Confirmation.StartTime,
                    ShowTimeId = Confirmation.ShowTimeId
                };

                // When a modal stack already exists, the barcode screen is pushed onto it.
                // Otherwise it opens as a new modal.
                if (_navService.ModalNavigationExists)
                {
                    await Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(model, true);
                }
                else
                {
                    await NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(model, true);
                }
            }
            catch(Exception ex)
            {
                // Any exception from building the parameters or navigating is logged and not
                // rethrown, so the command still completes.
                MobileApp.Instance.LogException(ex);
            }
        }

        public ConcessionConfirmationViewModel()
        {
            // Each collection is passed to MakeThreadSafe right after it is created and assigned.
            OriginalConcessionItems = new ObservableRangeCollection<ConfirmationConcessionItemViewModel>();
            MakeThreadSafe(OriginalConcessionItems);
            AdjustedConcessionItems = new ObservableRangeCollection<ConfirmationConcessionItemViewModel>();
            MakeThreadSafe(AdjustedConcessionItems);
            PartialRefunds = new ObservableRangeCollection<RefundConfirmationViewModel>();
            MakeThreadSafe(PartialRefunds);
        }

        public decimal CalculateSubtotal()
        {
            var subTotal = 0.00M;
            try
            {
                if (Confirmation != null)
                    subTotal = Confirmation.Amount - Confirmation.Tax;
            }catch(Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }

            return subTotal;
        }
    }
}
