/*
 * Presents omni-search results in five groups: movies, theaters, cities, rewards and content
 * pages. Each group is held as a full list and a preview list, exposed through generated
 * observable properties. Computed flags read the full lists to decide which groups, "view all"
 * links, empty-state text and total-count text are shown. Each "view all" command hands one
 * group's full list to its matching result page through navigation, with the progress indicator
 * shown around that navigation. The search term is fixed at construction and used only in the
 * total message.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class OmniSearchResultsViewModel : TalvabexViewModel
    {
        /// <summary>
        /// [ObservableProperty] generates a public MovieSearchResults property from this field, and
        /// the flags below read these generated properties.
        /// </summary>
        [ObservableProperty]
        private List<OmniSearchMovieItemViewModel> movieSearchResults;
        [ObservableProperty]
        private List<OmniSearchMovieItemViewModel> movieSearchResultPreview;
        [ObservableProperty]
        private List<TheaterItemViewModel> theaterSearchResults;
        [ObservableProperty]
        private List<TheaterItemViewModel> theaterSearchResultsPreview;
        [ObservableProperty]
        private List<LocationViewModel> citySearchResults;
        [ObservableProperty]
        private List<LocationViewModel> citySearchResultsPreview;
        [ObservableProperty]
        private List<OmniSearchRewardItemViewModel> rewardSearchResults;
        [ObservableProperty]
        private List<OmniSearchRewardItemViewModel> rewardSearchResultsPreview;
        [ObservableProperty]
        private List<OmniSearchContentPageItemViewModel> contentPageSearchResults;
        [ObservableProperty]
        private List<OmniSearchContentPageItemViewModel> contentPageSearchResultsPreview;
        private string SearchTerm { get; set; }


        /// <summary>
        /// A null list makes the lifted Count null, and null &gt; 0 is false, so a group with a
        /// null list stays hidden just like an empty one.
        /// </summary>
        public bool ShowMovieResults => (MovieSearchResults?.Count > 0);
        /// <summary>
        /// The view-all link appears only past three results: 3 gives false and 4 gives true.
        /// </summary>
        public bool ShowViewAllMovies => (MovieSearchResults?.Count > 3);
        public bool ShowTheaterResults => (TheaterSearchResults?.Count > 0);
        public bool ShowViewAllTheaters => (TheaterSearchResults?.Count > 3);
        public bool ShowCityResults => (CitySearchResults?.Count > 0);
        public bool ShowViewAllCities => (CitySearchResults?.Count > 3);
        public bool ShowRewardResults => (RewardSearchResults?.Count > 0);
        public bool ShowViewAllRewards => (RewardSearchResults?.Count > 3);
        public bool ShowContentPageResults => (ContentPageSearchResults?.Count > 0);
        public bool ShowViewAllContentPages => (ContentPageSearchResults?.Count > 3);
        public string EmptyListMessage => "No results found, please enter a different search criteria.";
        /// <summary>
        /// True only when all five lists are non-null and empty; a null list makes null == 0 false,
        /// so no empty message appears before every list is set.
        /// </summary>
        public bool ShowEmptyListMessage => (MovieSearchResults?.Count == 0 && TheaterSearchResults?.Count == 0 && CitySearchResults?.Count == 0 && RewardSearchResults?.Count == 0 && ContentPageSearchResults?.Count == 0);
        /// <summary>
        /// Lifted nullable addition means one null list makes the whole sum null, which ?? turns
        /// into 0; for example, 4 movies, 1 theater and a null city list give 0.
        /// </summary>
        public int TotalResultsCount => (MovieSearchResults?.Count + TheaterSearchResults?.Count + CitySearchResults?.Count + RewardSearchResults?.Count + ContentPageSearchResults?.Count) ?? 0;
        public bool ShowTotalResultsMessage => TotalResultsCount > 0;
        /// <summary>
        /// With 5 results and the term "cat", this reads "5 Search Results for 'cat'".
        /// </summary>
        public string TotalResultsMessage => $"{TotalResultsCount} Search Results for '{SearchTerm}'";

        private readonly IProgressIndicator _progressIndicator;

        public OmniSearchResultsViewModel(string searchTerm, IProgressIndicator progressIndicator)
        {
            Title = "Search Results";
            _progressIndicator = progressIndicator;
            SearchTerm = searchTerm;
        }

        [RelayCommand]
        private async Task ViewAllMovies()
        {
            // The indicator stays up while Navigate is awaited and is dismissed after it returns;
            // the target page receives the full MovieSearchResults list reference, not the
            // preview.
            _progressIndicator.Show();
            await Navigate<OmniSearchMovieResultViewModel, OmniSearchMovieResultViewModel.Parameters>(new OmniSearchMovieResultViewModel.Parameters
            {
                Movies = MovieSearchResults
            });
            _progressIndicator.Dismiss();
        }

        [RelayCommand]
        private async Task ViewAllCities()
        {
            _progressIndicator.Show();
            await Navigate<OmniSearchCityResultViewModel, OmniSearchCityResultViewModel.Parameters>(new OmniSearchCityResultViewModel.Parameters
            {
                Cities = CitySearchResults
            });
            _progressIndicator.Dismiss();
        }

        [RelayCommand]
        private async Task ViewAllTheaters()
        {
            _progressIndicator.Show();
            await Navigate<OmniSearchTheaterResultViewModel, OmniSearchTheaterResultViewModel.Parameters>(new OmniSearchTheaterResultViewModel.Parameters
            {
                Theaters = TheaterSearchResults
            });
            _progressIndicator.Dismiss();
        }

        [RelayCommand]
        private async Task ViewAllRewards()
        {
            _progressIndicator.Show();
            await Navigate<OmniSearchRewardResultViewModel, OmniSearchRewardResultViewModel.Parameters>(new OmniSearchRewardResultViewModel.Parameters
            {
                Rewards = RewardSearchResults
            });
            _progressIndicator.Dismiss();
        }

        [RelayCommand]
        private async Task ViewAllContentPages()
        {
            _progressIndicator.Show();
            await Navigate<OmniSearchContentResultViewModel, OmniSearchContentResultViewModel.Parameters>(new OmniSearchContentResultViewModel.Parameters
            {
                ContentPages = ContentPageSearchResults
            });
            _progressIndicator.Dismiss();
        }
    }
}
