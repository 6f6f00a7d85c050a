/*
 * Subscription purchase confirmation built on PurchaseConfirmation, adding product, membership,
 * promo code, discount period and next billing data, plus the PlanType.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionConfirmation : PurchaseConfirmation
    {
        /// <summary>
        /// These four description strings start empty rather than null, unlike ProductName,
        /// PromoCode and MembershipType.
        /// </summary>
        public string DiscountDescription { get; set; } = string.Empty;
        public string DiscountDetailMessage { get; set; } = string.Empty;
        public string TaxDescription { get; set; } = string.Empty;
        public string MembershipDescription { get; set; } = string.Empty;
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal PromoDiscountAmount { get; set; }
        public string PromoCode { get; set; }
        /// <summary>
        /// The DateTime fields here are not nullable, so an unset date holds DateTime.MinValue.
        /// </summary>
        public DateTime NextBillingDate { get; set; }
        public bool IsPromoCode { get; set; }
        public DateTime DiscountPeriodStartDate { get; set; }
        public DateTime DiscountPeriodEndtDate { get; set; }
        public string MembershipType { get; set; }
        public decimal MembershipPrice { get; set; }
        public string ProductImageUrl { get; set; }
        public PlanType PlanType { get; set; }
    }
}
