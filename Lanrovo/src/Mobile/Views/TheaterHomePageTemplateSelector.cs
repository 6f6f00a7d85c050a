/*
 * Picks a display template for each item in a MAUI list by the runtime type of its view model. The
 * constructor builds one DataTemplate per supported view and keeps them in fields.
 * OnSelectTemplate tests the item against each view-model type in turn and returns the stored
 * template for the first match, or an empty fallback template.
 */
namespace Lanrovo.Mobile.Views
{
    using Lanrovo.Mobile.ViewModels;
    using Microsoft.Maui.Controls;
    using Lanrovo.Mobile.Views.DataTemplates;

    public class TheaterHomePageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template is created once in the constructor and the same instance is returned for
        /// every matching item, so selection allocates nothing per item.
        /// </summary>
        private readonly DataTemplate SpacerViewTemplate;
        private readonly DataTemplate MovieInfoItemTemplate;
        private readonly DataTemplate SpotlightMovieInfoItemTemplate;
        private readonly DataTemplate MovieShowtimeViewTemplate;
        private readonly DataTemplate PrintTypeShowtimesItemViewTemplate;
        private readonly DataTemplate SeperatorItemTemplate;
        private readonly DataTemplate MovieVRItemTemplate;
        private readonly DataTemplate LoadingIndicatorViewTemplate;
        private readonly DataTemplate MoviesPreSaleMessageViewTemplate;
        private readonly DataTemplate BxGyPromoViewTemplate;
        /// <summary>
        /// This is the fallback for any item whose type matches none of the checks below; it is
        /// created without a view type.
        /// </summary>
        private readonly DataTemplate BlankTemplate = new DataTemplate();

        public TheaterHomePageTemplateSelector()
        {
            SpacerViewTemplate = new DataTemplate(typeof(SpacerView));
            MovieInfoItemTemplate = new DataTemplate(typeof(MovieInfoItemTemplate));
            SpotlightMovieInfoItemTemplate = new DataTemplate(typeof(DataTemplates.SpotlightMoviInfoItemView));
            MovieShowtimeViewTemplate = new DataTemplate(typeof(MovieShowtimeView));
            PrintTypeShowtimesItemViewTemplate = new DataTemplate(typeof(PrintTypeShowtimesItemView));
            SeperatorItemTemplate = new DataTemplate(typeof(SeperatorItem));
            MovieVRItemTemplate = new DataTemplate(typeof(MovieVRItem));
            LoadingIndicatorViewTemplate = new DataTemplate(typeof(LoadingIndicatorViewTemplate));
            MoviesPreSaleMessageViewTemplate = new DataTemplate(typeof(MoviesPreSaleMessageView));
            BxGyPromoViewTemplate = new DataTemplate(typeof(BxGyPromoView));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Checks run top to bottom and the first match wins, so if one listed view-model type
            // derives from another, the derived check must stay above the base one.
            if (item is MovieViewModel movie)
            {
                // For example, a movie with IsSpotLighted true gets the spotlight template, and
                // one with false gets the regular movie template.
                return movie.IsSpotLighted ? SpotlightMovieInfoItemTemplate : MovieInfoItemTemplate;
            }
            else if (item is ShowtimesByPrintTypeViewModel)
            {
                return PrintTypeShowtimesItemViewTemplate;
            }
            else if (item is MovieShowtimeViewModel)
            {
                return MovieShowtimeViewTemplate;
            }
            else if (item is SpacerViewModel)
            {
                return SpacerViewTemplate;
            }
            else if(item is MovieVRShowtimeViewModel)
            {
                return MovieVRItemTemplate;
            }
            else if (item is LoadingIndicatorViewModel)
            {
                return LoadingIndicatorViewTemplate;
            }
            else if(item is MoviePreSaleMessageViewModel)
            {
                return MoviesPreSaleMessageViewTemplate;
            }
            else if (item is BxGyPromoViewModel)
            {
                return BxGyPromoViewTemplate;
            }
            else if (item is ListSeperatorViewModel)
            {
                return SeperatorItemTemplate;
            }
            
            // A null item reaches this line too, because an "is" test is false for null.
            return BlankTemplate;
        }
    }
}
