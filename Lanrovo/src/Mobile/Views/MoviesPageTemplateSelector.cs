/*
 * Picks the movies page view for loading indicator, movie metadata and advance-sale message items.
 * None of them needs to implement ITalvabexViewModel.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views
{
    public class MoviesPageTemplateSelector : ViewDataTemplateSelector
    {
        public MoviesPageTemplateSelector()
        {
            RegisterAny<LoadingIndicatorViewModel, LoadingIndicatorViewTemplate>();
            RegisterAny<MovieMetaData, MovieItemTemplate>();
            RegisterAny<AdvanceSaleMessageViewModel, AdvanceSaleMessageView>();
        }
    }
}
