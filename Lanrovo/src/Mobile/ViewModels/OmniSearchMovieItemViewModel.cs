/*
 * Wraps one movie search result for display and offers a command that leaves any open modal, then
 * opens the movie detail page for that movie.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class OmniSearchMovieItemViewModel : TalvabexViewModel
    {
        public Web.Umbraco.Mobile.ApiModels.Movie Movie { get; set; }

        /// <summary>
        /// Joined with commas and no spaces, so cast A and B give "A,B"; a null Movie or a null
        /// Cast gives an empty string.
        /// </summary>
        public string CastString => string.Join(",", Movie?.Cast ?? Enumerable.Empty<string>());

        public OmniSearchMovieItemViewModel(Web.Umbraco.Mobile.ApiModels.Movie movie)
        {
            Movie = movie;
        }

        [RelayCommand]
        private async Task NavigateToMovieDetails()
        {
            if (InModalNavigation)
                await DismissModal();
            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters
            {
                LanrovoId = Movie.LanrovoId,
                Theater = MobileApp.Instance?.SelectedTheater
            });
        }
    }
}
