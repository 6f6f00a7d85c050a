/*
 * Short subscription confirmation implementing IConfirmationMini, as TicketConfirmationMini does,
 * with membership type and price, product image, long confirmation number, transaction date and
 * plan type.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces;
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionConfirmationMini : IConfirmationMini
    {
        public string MembershipType { get; set; }
        public decimal MembershipPrice { get; set; }
        public string ProductImageUrl { get; set; }
        public long Confirmation { get; set; }
        public DateTime TransactionDate { get; set; }
        public PlanType PlanType { get; set; }
    }
}
