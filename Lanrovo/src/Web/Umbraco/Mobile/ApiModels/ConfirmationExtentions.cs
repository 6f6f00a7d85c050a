/*
 * Reports a purchase confirmation as refunded when any of its payments has a PaymentType equal to
 * Refund, ignoring case, by upper-casing both sides.
 */
using System.Linq;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public static class ConfirmationExtentions
    {
        private const string Refund = "Refund";

        public static bool IsRefunded(this PurchaseConfirmation confirmation)
        {
            return confirmation.Payments.Where(x => x.PaymentType.ToUpper() == Refund.ToUpper()).Count() > 0;
        }
    }
}
