/*
 * Maps each movie-details list item view model to the View shown for it. The base selector picks a
 * view by the item's exact runtime type, and an unregistered type gets an empty template.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class MovieDetailsTemplateSelector : ViewDataTemplateSelector
    {
        public MovieDetailsTemplateSelector()
        {
            // Each view model type can be registered only once per selector. A second registration
            // of the same type throws, so registration order does not matter.
            Register<MovieDetailInfoViewModel, MovieDetailInfoView>();
            Register<PromosViewModel, PromosView>();
            Register<ShowDateSelectorViewModel, ShowDateSelectorView>();
            Register<BulletinViewModel, BulletinView>();
            Register<ShowtimesByPrintTypeViewModel, PrintTypeShowtimesItemView>();
            // RegisterAny skips the ITalvabexViewModel constraint, so these item types need not
            // implement it.
            RegisterAny<ListSeperatorViewModel, SeperatorItem>();
            RegisterAny<LoadingIndicatorViewModel, LoadingIndicatorViewTemplate>();
            // Register and RegisterAny fill the same table.
            Register<ShowtimeTheaterInfoViewModel, ShowtimeTheaterInfoTemplate>();
            RegisterAny<AdvanceSaleMessageViewModel, AdvanceSaleMessageView>();
            Register<MoviePreSaleMessageViewModel, MoviesPreSaleMessageView>();
            Register<LocateSearchTheatersViewModel, LocateSearchNearByTheatersView>();
            Register<MovieDetailsWatchListViewModel, MovieDetailWatchListView>();
            Register<NoShowtimesItemViewModel, NoShowtimesItemView>();
        }
    }
}
