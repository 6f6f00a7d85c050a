/*
 * Details one refund: the showtimes, concession items, coupons and payments involved, the refund
 * total and tax, premium upcharge, refund date and a PennyTransactionId.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class RefundConfirmation
    {
        public decimal PremiumUpcharge { get; set; }
        public List<ConfirmationShowtime> Showtimes { get; set; }
        public List<ConcessionItem> ConcessionItems { get; set; }       
        public int PennyTransactionId { get; set; }
        public decimal RefundTotal { get; set; }
        public decimal RefundTax { get; set; }
        public List<Payment> Payments { get; set; }
        public DateTime RefundDate { get; set; }
        public List<Coupon> Coupons { get; set; }

        /// <summary>
        /// All four lists start empty, so a refund with, say, no concessions holds an empty
        /// ConcessionItems list rather than null.
        /// </summary>
        public RefundConfirmation()
        {
            Showtimes = new List<ConfirmationShowtime>();
            Coupons = new List<Coupon>();
            ConcessionItems = new List<ConcessionItem>();
            Payments = new List<Payment>();
        }
    }
}
