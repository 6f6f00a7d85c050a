/*
 * Asks to refund store credit for a customer, naming the original transaction by its long
 * confirmation number.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class RefundStoreCreditRequest
    {
        public int CustomerId { get; set; }
        public long OriginalTransactionConfirmationNumber { get; set; }
    }
}
