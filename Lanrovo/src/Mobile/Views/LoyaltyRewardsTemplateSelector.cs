
/*
 * Pairs LoyaltyCategoryRewardsViewModel with LoyaltyCategoryRewardsView through the base
 * selector's Register call, made when the selector is constructed.
 */
namespace Lanrovo.Mobile.Views
{
    public class LoyaltyRewardsTemplateSelector : ViewDataTemplateSelector
    {
        public LoyaltyRewardsTemplateSelector()
        {
            this.Register<Lanrovo.Mobile.ViewModels.LoyaltyCategoryRewardsViewModel, LoyaltyCategoryRewardsView>();
        }
    }
}
