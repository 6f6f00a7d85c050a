/*
 * Holds a customer's card details: card type, full and masked number, expiry month and year as
 * strings, billing ZIP code and security code.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PaymentMethod
    {
        public int CustomerId { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string CardNumberMasked { get; set; }
        public string ExpirationMonth { get; set; }
        public string ExpirationYear { get; set; }
        public string BillingZipCode { get; set; }
        public string CardSecurityCode { get; set; }
    }
}
