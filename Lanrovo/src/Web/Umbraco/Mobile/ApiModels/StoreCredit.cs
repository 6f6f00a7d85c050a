/*
 * One store credit entry: payment type, card number, date, amount and the original transaction's
 * confirmation number, plus message texts about refund errors, refunds to the original payment and
 * processing.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class StoreCredit
    {
        public string PaymentType { get; set; }
        public string CardNumber { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public long OriginalTransactionConfirmationNumber { get; set; }
        public string RefundErrorNotificationMessage { get; set; }
        public string RefundToOriginalDescription { get; set; }
        public string RefundProcessingInfo { get; set; }
    }
}
