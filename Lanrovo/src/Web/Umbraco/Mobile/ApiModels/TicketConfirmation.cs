/*
 * Ticket purchase confirmation built on PurchaseConfirmation, adding the theater, showtimes,
 * coupons, pickup and delivery details, fee and savings amounts, instruction texts and messages,
 * special event content and any refunds.
 */
using System;
using System.Collections.Generic;
using Lanrovo.Mobile.Resources.Text;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TicketConfirmation : PurchaseConfirmation
    {
        public BasicTheater Theater { get; set; }
        public List<ConfirmationShowtime> Showtimes { get; set; }
        /// <summary>
        /// A single Coupon sits beside the Coupons list; the two are separate properties and
        /// neither fills the other here.
        /// </summary>
        public Coupon Coupon { get; set; }
        public List<Coupon> Coupons { get; set; }
        public string ConcessionInstructionHeader { get; set; }
        public string ConcessionInstruction { get; set; }
        public string TicketInstructionHeader { get; set; }
        public string TicketInstruction { get; set; }
        public string DiscountDaySavingsTitle { get; set; }
        /// <summary>
        /// The decimal amounts for discount day savings, online fee subtotal and list price,
        /// subscription savings, premium upcharge and delivery fee are stored as given; nothing
        /// here adds them into Amount.
        /// </summary>
        public decimal DiscountDaySavingsAmount { get; set; }
        public string ConfirmationDescription { get; set; }
        public decimal OnlineFeeSubTotal { get; set; }
        public decimal OnlineFeeListPrice { get; set; }
        public decimal SubscriptionSavings { get; set; }
        public decimal PremiumUpcharge { get; set; }
        public string PaymentDescription { get; set; }
        public bool IsOrderInitiated { get; set; }
        public decimal ConcessionsDeliveryFee { get; set; }
        public List<SubscriptionsSaving> SubscriptionsSavings { get; set; }
        public string SubscriptionsSavingsHeaderText { get; set; }
        public string OrderNumber { get; set; }
        public int FulFillmentTypeId { get; set; }
        public DateTime PickupTime { get; set; }
        public int PennyTransactionId { get; set; }
        public Message SubscriptionsTierProgressMessage { get; set; }
        /// <summary>
        /// Each refund is a RefundConfirmation with its own showtime, concession, coupon and
        /// payment lists, so one confirmation can carry several refunds.
        /// </summary>
        public List<RefundConfirmation> Refunds { get; set; }
        public bool IsSpecialEvent { get; set; }
        public SpecialEvent SpecialEvent { get; set; }
        public Message TheaterSpecificInstructions { get; set; }
        public Message TheaterGuidelinesInstructions { get; set; }
        public string OnlineFeeDiscountDescription { get; set; }

        /// <summary>
        /// Showtimes, Coupons, SubscriptionsSavings and Refunds start empty, while Theater, Coupon,
        /// the Message fields and SpecialEvent stay null until assigned.
        /// </summary>
        public TicketConfirmation()
        {
            Showtimes = new List<ConfirmationShowtime>();
            Coupons = new List<Coupon>();
            SubscriptionsSavings = new List<SubscriptionsSaving>();
            Refunds = new List<RefundConfirmation>();
        }
    }
}
