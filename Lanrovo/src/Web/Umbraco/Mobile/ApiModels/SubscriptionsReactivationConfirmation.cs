/*
 * Reports whether a subscription was reactivated, along with the benefit and credit texts to show.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionsReactivationConfirmation
    {
        public bool IsReactivated { get; set; }
        public string SubscriptionsReactivationBenefitsText { get; set; }
        public string SubscriptionsReactivationCreditsText { get; set; }
    }
}
