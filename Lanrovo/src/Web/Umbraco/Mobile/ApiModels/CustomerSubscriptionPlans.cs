/*
 * Lists the available subscription plans with tooltip and annual renewal message text; the
 * constructor starts the plan list empty for appending.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CustomerSubscriptionPlans
    {
        public List<SubscriptionPlan> SubscriptionPlans { get; set; }
        public string PendingPlanChangeToolTip { get; set; }
        public string AnnualPlanRenewalRateMessage { get; set; }

        public CustomerSubscriptionPlans()
        {
            SubscriptionPlans = new List<SubscriptionPlan>();
        }
    }
}
