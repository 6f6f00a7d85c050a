using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TicketConfirmationViewModel : PurchaseConfirmationViewModel
    {
        /// <summary>
        /// The toolkit generates the public Showtimes property with change notification from this
        /// field.
        /// </summary>
        [ObservableProperty]
        private ObservableRangeCollection<ConfirmationShowtimeViewModel> _showtimes;

        /// <summary>
        /// The generated PartialRefunds setter also raises HasPartialRefund, since that value
        /// depends on the collection.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasPartialRefund))]
        private ObservableRangeCollection<RefundConfirmationViewModel> _partialRefunds;

        /// <summary>
        /// Null when PurchaseConfirmation is not a TicketConfirmation, because the conversion uses
        /// "as".
        /// </summary>
        public TicketConfirmation TicketConfirmation => PurchaseConfirmation as TicketConfirmation;
        public string QrCodeDirections { get; protected set; }

        /// <summary>
        /// Reads Showtimes, so it must run after that collection is filled. QrCodeDirections has no
        /// notifying setter, so this method raises its change itself.
        /// </summary>
        public void SetQrCodeDirections()
        {
            // A single non-VR showtime is enough to choose the general podium text.
            if (Showtimes.Where(x => x.IsVr == false).Any())
            {
                QrCodeDirections = "Show your barcode at the theatre podium to pick up your tickets.";
            }
            else
            {
                // With only VR showtimes, the print type of the first one names the podium. With
                // no showtimes this is null, and concatenation treats it as empty.
                var showtimeType = Showtimes.Where(x => x.IsVr == true).Select(x => x.Showtime.PrintType).FirstOrDefault();
                QrCodeDirections = "Show this barcode at the "+ showtimeType + " podium.";
            }

            RaisePropertyChanged(nameof(QrCodeDirections));
        }

        public bool ShowSuperSaver
        {
            get { return this.Payments.Any(payment => payment.IsSuperSaver); }
        }
        public List<Payment> Payments
        {
            get
            {
                // When there are no payments, a new empty list is returned on each get, so items
                // added to it are not kept.
                if (TicketConfirmation.Payments == null)
                {
                    return new List<Payment>();
                }
                return TicketConfirmation.Payments;
            }
        }

        public bool ShowCouponInfo { get { return Coupons.Count > 0; } }
        public List<Coupon> Coupons
        {
            get
            {
                // Same empty-list fallback as Payments, which keeps Count safe in ShowCouponInfo.
                if (TicketConfirmation.Coupons == null)
                {
                    return new List<Coupon>();
                }
                return TicketConfirmation.Coupons;
            }
        }

        /// <summary>
        /// With a null TicketConfirmation the lifted comparison null &gt; 0 is false, so the row is
        /// hidden; the matching string properties return null in that case.
        /// </summary>
        public bool ShowDiscountDaySavings { get { return TicketConfirmation?.DiscountDaySavingsAmount > 0; } }
        public string DiscountDaySavingsTitle { get { return TicketConfirmation?.DiscountDaySavingsTitle; } }
        public string DiscountDaySavingsAmountString { get { return TicketConfirmation?.DiscountDaySavingsAmount.ToString("C"); } }

        public bool ShowPremiumUpcharges { get { return TicketConfirmation?.PremiumUpcharge > 0; } }
        public string PremiumUpchargeString { get { return TicketConfirmation?.PremiumUpcharge.ToString("C"); } }

        public bool ShowOnlineFeeSubTotal { get { return TicketConfirmation?.OnlineFeeSubTotal > 0; } }
        public string OnlineFeeSubTotalString { get { return TicketConfirmation?.OnlineFeeSubTotal.ToString("C"); } }
        public string OnlineFeeSubTotalDescription { get { return (TicketConfirmation.OnlineFeeListPrice.ToString("C") + " per ticket. Online fees are waived when you're a " + ProgramName + " member."); } }

        public bool ShowSubscriptionSavings { get { return TicketConfirmation?.SubscriptionSavings > 0; } }
        public string SubscriptionSavingsHeaderTitle
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(TicketConfirmation?.SubscriptionsSavingsHeaderText))
                {
                    return TicketConfirmation?.SubscriptionsSavingsHeaderText;
                }

                // Used when the confirmation carries no non-blank header text.
                return "Movie Club Savings";
            }
        }


        public string SubscriptionSavingsString { get { return TicketConfirmation?.SubscriptionSavings.ToString("C"); } }

        /// <summary>
        /// Both values only need to be non-null; empty strings still count as present.
        /// </summary>
        public bool ShowConcessionsInstructions { get { return TicketConfirmation?.ConcessionInstructionHeader != null && TicketConfirmation?.ConcessionInstruction != null; } }

        public bool ShowConcessionsDeliveryFee { get { return TicketConfirmation?.ConcessionsDeliveryFee > 0; } }
        public string ConcessionsDeliveryFeeString { get { return TicketConfirmation?.ConcessionsDeliveryFee.ToString("C"); } }
        public string OrderNumber { get { if (TicketConfirmation == null) { return string.Empty; } return TicketConfirmation.OrderNumber; } }
        public bool HasOrderNumber { get { if (TicketConfirmation == null) { return false; } return !string.IsNullOrEmpty(TicketConfirmation.OrderNumber); } }
        public string OnlineFeeDiscountDescription { get { if (TicketConfirmation == null) { return string.Empty; } return TicketConfirmation.OnlineFeeDiscountDescription; } }
        public string GetConcessionFeeMessage {
            get
            {
                // Orders with an order number are picked up, so the fee is labelled as a pick-up
                // charge; otherwise it is a delivery charge.
                return HasOrderNumber ? "Pick Up Charge": "Delivery Charge";
            }      
        }

        /// <summary>
        /// A null collection gives null &gt; 0, which is false.
        /// </summary>
        public bool HasPartialRefund => this.PartialRefunds?.Count > 0;

        public bool ShowOldFullRefundMethod => this.IsRefund && this.PartialRefunds.Count < 1;

        /// <summary>
        /// For a refund this equals whether any partial refunds exist; otherwise it falls back to
        /// HasPartialRefund. So a refund with two partial refunds gives true, and a refund with
        /// none gives false.
        /// </summary>
        public bool ShowPartialRefund
        {
            get
            {
                //Show Partial Refund
                if (this.IsRefund && this.PartialRefunds.Count > 0)
                {
                    return true;
                }
                if (this.IsRefund && this.PartialRefunds.Count < 1)
                {
                    return false;
                }
                return this.HasPartialRefund;
            }
        }

        public bool HasFlexibleContent
        {
            get
            {
                // Both the image and its deep link must be non-blank, or the block is hidden.
                return !string.IsNullOrWhiteSpace(TicketConfirmation?.FlexibleContentImageUrl) && !string.IsNullOrWhiteSpace(TicketConfirmation?.FlexibleContentDeepLinkurl);
            }
        }
        public TicketConfirmationViewModel()
        {
            // Filled at construction, so the Count checks above find a collection unless it is
            // replaced later.
            Showtimes = new ObservableRangeCollection<ConfirmationShowtimeViewModel>();
            PartialRefunds = new ObservableRangeCollection<RefundConfirmationViewModel>();
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Subtotal is total minus tax, e.g. 25.40 - 2.10 = 23.30. It is zero when there is no
        /// ticket confirmation.
        /// </summary>
        public decimal CalculateSubtotal()
        {
            decimal result = 0;
            try
            {
                if (TicketConfirmation != null)
                {
                    result = TicketConfirmation.Amount - TicketConfirmation.Tax;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged if an app instance exists, and the method still returns
                // 0.
                MobileApp.Instance?.LogException(ex);
            }

            return result;
        }
    }
}
