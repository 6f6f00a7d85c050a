/*
 * Collects membership management details: billing payment type, number and name, next billing
 * amount, a discount description with its start and end dates, and pause eligibility.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ManageMembershipInfo
    {
        public string BillingPaymentType { get; set; }
        public string BillingPaymentNumber { get; set; }
        public string BillingPaymentName { get; set; }
        public decimal NextBillingAmount { get; set; }
        public string DiscountDescription { get; set; }
        public DateTime DiscountPeriodStartDate { get; set; }
        public DateTime DiscountPeriodEndDate { get; set; }
        public bool IsPauseEligible { get; set; }
    }
}
