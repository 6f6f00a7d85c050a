/*
 * One plan choice: whether it is the customer's current plan, display labels, the price as text,
 * the base price and savings as decimals, and the plan type.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionPlan
    {
        public bool IsCurrentPlan { get; set; }
        public string PriceLabel { get; set; }
        public string PlanName { get; set; }
        public string PlanPrice { get; set; }
        public decimal BasePlanPrice { get; set; }
        public decimal SavingsAmount { get; set; }
        public Framework.Enums.Subscriptions.PlanType PlanType { get; set; }
    }
}
