/*
 * Base confirmation that the ticket, subscription and special event confirmations derive from,
 * holding the confirmation number, transaction data, refund data, amounts, payments, loyalty
 * results and display links.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PurchaseConfirmation
    {
        public long Confirmation { get; set; }
        public int TransactionId { get; set; }
        public string Email { get; set; }
        public DateTime TransactionDate { get; set; }
        /// <summary>
        /// RefundDate is not nullable, so when no refund date is set it holds DateTime.MinValue;
        /// IsRefund says whether the confirmation is a refund.
        /// </summary>
        public DateTime RefundDate { get; set; }
        public bool IsRefund { get; set; }
        public decimal Amount { get; set; }
        public decimal Tax { get; set; }
        public Bulletin Bulletin { get; set; }
        public List<Payment> Payments { get; set; }
        public LoyaltyAccumulation LoyaltyAccumulation { get; set; }
        public LoyaltyConfirmation LoyaltyConfirmation { get; set; }
        public string CardVerificationMessage { get; set; }
        /// <summary>
        /// BarCodeUrl alone starts as an empty string; the other string properties start null.
        /// </summary>
        public string BarCodeUrl { get; set; } = string.Empty;
        public string FlexibleContentImageUrl { get; set; }
        public string FlexibleContentDeepLinkurl { get; set; }

        public PurchaseConfirmation()
        {
            Payments = new List<Payment>();
        }
    }
}
