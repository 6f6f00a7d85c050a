/*
 * Maps each home-feed view model type to the view or template that renders it, so the home list
 * can choose a layout per item from its model's type. Every pair is set up once in the constructor
 * through the base selector's registration calls.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public class HomeTemplateSelector : ViewDataTemplateSelector
{
    /// <summary>
    /// Each call pairs a view model type with the view type built for it.
    /// </summary>
    public HomeTemplateSelector()
    {
        Register<DismissiblePushNotificationPromptViewModel, DismissiblePushNotificationPromptView>();
        Register<OfflineViewModel, OfflineView>();
        Register<PushNotificationPromptViewModel, PushNotificationPromptTemplate>();
        Register<FeaturedMoviesViewModel, FeaturedMoviesView>();
        Register<RewardProgressBarViewModel, RewardProgressBarView>();
        // Pairs the promo ad model with the carousel view whose height follows the screen width.
        Register<HomePromoAdViewModel, HomePagePromoAdsView>();
        Register<HomeWatchListViewModel, HomeWatchListView>();
        Register<FeaturedRewardsScrollerViewModel, FeaturedRewardsScrollerTemplate>();
        Register<HomeFavoriteTheatersViewModel, HomeFavoriteTheatersView>();
        Register<LocateSearchTheatersViewModel, LocateSearchNearByTheatersView>();
        Register<SignedOutUserViewModel, SignedOutUserExpandedTemplate>();
        Register<GoNowViewModel, GoNowView>();
        Register<BulletinViewModel, BulletinView>();
        Register<TalvabexPlatinumGradientViewModel, TalvabexPlatinumGradientView>();
        // Only the loading indicator uses RegisterAny; every other pair here goes through
        // Register.
        RegisterAny<LoadingIndicatorViewModel, InlineLoadingIndicatorTemplate>();
        Register<UpsellSIATViewModel, UpsellSIATView>();
        Register<HotMovieViewModel, HotMovieView>();
        Register<FailedSubscriptionPaymentViewModel, FailedSubscriptionPaymentView>();
        Register<RecommendedMoviesViewModel, RecommendedMoviesView>();
    }
}
