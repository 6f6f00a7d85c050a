/*
 * Picks which view displays each view model in the movie rewards content. The constructor
 * registers view-model-to-view pairs with the base selector, and the selector uses them to choose
 * templates.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class MovieRewardsTemplateSelector : ViewDataTemplateSelector
    {
        public MovieRewardsTemplateSelector() 
        {
            // Each call pairs one view model type with the view that renders it, and no view model
            // type appears twice in this list.
            Register<ForcedPauseViewModel, ForcedPauseView>();
            Register<ReactivateMembershipViewModel, ReactivationPanelItemTemplate>();
            Register<LoyaltyRewardTemplateViewModel, LoyaltyRewardSectionTemplate>();
            Register<MovieRewardsMYMLauncherViewModel, MovieRewardsMYMLauncherView>();
            Register<MovieRewardsFAQViewModel, MovieRewardsFAQItemTemplate>();
            Register<UpgradeBenefitsViewModel, UpgradeBenefitsItemTemplate>();

            Register<SubscriptionCreditInfoViewModel, SubscriptionCreditInfoItemTemplate>();
            Register<InformationViewModel, InformationItemTemplate>();
            Register<FailedSubscriptionPaymentViewModel, FailedSubscriptionPaymentView>();
            Register<TryAgainViewModel, ErrorLoadingPanel>();
            Register<MovieRewardsPausePendingViewModel, MovieRewardsPausePendingItemTemplate>();
            Register<MovieRewardsPausedViewModel, MovieRewardsPausedItemTemplate>();

            // The loading indicator is the only pair registered through RegisterAny rather than
            // Register, so its matching rule is the one the base selector gives that method.
            RegisterAny<LoadingIndicatorViewModel, InlineLoadingIndicatorTemplate>();
            Register<BulletinViewModel, BulletinView>();

            // These three pairs connect the tier progress and tier welcome view models to the
            // views defined alongside this selector.
            Register<MovieRewardsTierProgressViewModel, MovieRewardsTierProgressView>();
            Register<RewardProgressBarViewModel, RewardProgressBarView>();
            Register<MovieRewardsTierWelcomeViewModel, MovieRewardsTierWelcomeView>();
			Register<QuickLinksViewModel, QuickLinksView>();
		}
    }
}
