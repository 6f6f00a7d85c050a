/*
 * Describes one payment with its type, card number, amount, credits and a super saver flag;
 * ConfirmationExtentions reads PaymentType to detect refunds.
 */
using Newtonsoft.Json;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Payment
    {
        public string PaymentType { get; set; }
        public string CardNumber { get; set; }
        public decimal Amount { get; set; }
        public int Credits { get; set; }
        public bool IsSuperSaver { get; set; }
    }
}
