/*
 * Wraps a purchase confirmation model and derives display flags and formatted strings from it.
 * Every derived property tolerates a null confirmation.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels
{
    public class PurchaseConfirmationViewModel : TalvabexViewModel
    {
        Web.Umbraco.Mobile.ApiModels.PurchaseConfirmation _purchaseConfirmation;
        public Web.Umbraco.Mobile.ApiModels.PurchaseConfirmation PurchaseConfirmation
        {
            get
            {
                return _purchaseConfirmation;
            }
            set
            {
                _purchaseConfirmation = value;
                RaisePropertyChanged(nameof(PurchaseConfirmation));
            }
        }


        /// <summary>
        /// IsPurchase and IsRefund are both false when PurchaseConfirmation is null; otherwise
        /// exactly one of them is true.
        /// </summary>
        public bool IsPurchase
        {
            get
            {
                return PurchaseConfirmation?.IsRefund == false;
            }
        }

        public bool IsRefund
        {
            get
            {
                return PurchaseConfirmation?.IsRefund ?? false;
            }
        }

        public bool ShowConnectionsLayout
        {
            get
            {
                // Shown only for purchases whose loyalty confirmation has a non-blank
                // TotalMessage.
                return IsPurchase && !string.IsNullOrWhiteSpace(PurchaseConfirmation?.LoyaltyConfirmation?.TotalMessage);
            }
        }

        public string PurchaseDateString
        {
            get
            {
                // Uses the full month name, the day without a leading zero and a four-digit year;
                // a null confirmation yields an empty string.
                return PurchaseConfirmation?.TransactionDate.ToString("MMMM d, yyyy") ?? string.Empty;
            }
        }
        public string PurchaseAmountString
        {
            get
            {
                // The "C" format uses the current culture's currency symbol and decimal rules.
                return PurchaseConfirmation?.Amount.ToString("C") ?? string.Empty;
            }
        }
    }
}
