/*
 * Confirms a concession order, extending PurchaseConfirmation with order number, theater, showtime
 * and movie details, fulfillment and delivery messages, items, coupons, subscription savings and
 * refunds. Each SubscriptionsSaving is one titled savings amount.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConcessionConfirmation : PurchaseConfirmation
    {
        public string OrderNumber { get; set; }
        public List<Coupon> Coupons { get; set; }
        public BasicTheater Theater { get; set; }
        public string Title { get; set; }
        public string MovieImageUrl { get; set; }
        public DateTime StartTime { get; set; }
        public int ShowTimeId { get; set; }
        public string ConcessionInstructionHeader { get; set; }
        public string ConcessionInstruction { get; set; }
        /// <summary>
        /// The delivery fee is a decimal money amount and is zero when never set.
        /// </summary>
        public decimal ConcessionsDeliveryFee { get; set; }
        public string ConcessionFulfillmentMessage { get; set; }
        public string ConcessionDeliveryMessage { get; set; }
        public List<ConcessionItem> ConcessionItems { get; set; }
        public List<SubscriptionsSaving> SubscriptionsSavings { get; set; }
        public int FulFillmentTypeId { get; set; }
        public DateTime PickupTime { get; set; }
        public List<RefundConfirmation> Refunds { get; set; }

        /// <summary>
        /// All four lists start empty so callers can append without null checks; Theater is left
        /// null.
        /// </summary>
        public ConcessionConfirmation()
        {
            SubscriptionsSavings = new List<SubscriptionsSaving>();
            ConcessionItems = new List<ConcessionItem>();
            Coupons = new List<Coupon>();
            Refunds = new List<RefundConfirmation>();
        }
    }

    /// <summary>
    /// Pairs a savings title with its decimal amount.
    /// </summary>
    public class SubscriptionsSaving
    {
        public string Title { get; set; }
        public decimal Amount { get; set; }
    }
}
