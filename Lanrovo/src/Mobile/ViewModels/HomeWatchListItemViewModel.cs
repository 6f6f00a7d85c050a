/*
 * Wraps one watch-list movie for the home screen and exposes commands to play its trailer, open
 * its detail page or remove it from the watch list. MovieMetaDataToViewModel builds one item per
 * movie, and each command reads MovieData for the title, ID and trailer it needs.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class HomeWatchListItemViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Changing MovieData also raises a change notice for ShowTrailerOverlay, so the overlay
        /// updates whenever a new movie is assigned.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ShowTrailerOverlay))]
        private MovieMetaData _movieData;

        public bool ShowTrailerOverlay
        {
            // Shows the overlay only when MovieData, its PrimaryTrailer and a non-blank Url are
            // all present.
            get { return !string.IsNullOrWhiteSpace(MovieData?.PrimaryTrailer?.Url); }
        }

        #region Commands

        [RelayCommand]
        private async Task PlayTrailer()
        {
            // Uses the same test as ShowTrailerOverlay, so the command does nothing where no
            // overlay is shown.
            if (string.IsNullOrWhiteSpace(MovieData?.PrimaryTrailer?.Url))
                return;

            ITalvabexVideoService videoService = ServiceHelper.GetService<ITalvabexVideoService>();
            // If no video service is registered, the tap is ignored.
            if (videoService != null)
                await videoService.PlayTrailer(MovieData.PrimaryTrailer.Url, MovieData);
        }

        [RelayCommand]
        private async Task ShowMovieDetails()
        {
            MovieDetailViewModel.Parameters ps = new MovieDetailViewModel.Parameters
            {
                LanrovoId = MovieData.LanrovoId
            };

            // With no selected theater, the parameters keep their defaults apart from LanrovoId.
            if (MobileApp.Instance.SelectedTheater != null)
            {
                ps.Theater = MobileApp.Instance.SelectedTheater;
                ps.MovieDetailMode = MovieDetailMode.Theater;
            }

            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(ps, true);
        }

        [RelayCommand]
        private async Task RemoveMovie()
        {
            // The third argument is passed as null.
            await RemoveMovieFromWatchList(MovieData.Title, MovieData.LanrovoId, null);
        }
        #endregion

        public static ObservableRangeCollection<HomeWatchListItemViewModel> MovieMetaDataToViewModel(List<MovieMetaData> movieMetaDataList)
        {
            ObservableRangeCollection<HomeWatchListItemViewModel> itemsList = new ObservableRangeCollection<HomeWatchListItemViewModel>();
            // An empty list gives an empty collection, and a null list throws
            // NullReferenceException in the foreach.
            foreach (MovieMetaData movieMetaData in movieMetaDataList)
                itemsList.Add(new HomeWatchListItemViewModel(movieMetaData));
            return itemsList;
        }

        public HomeWatchListItemViewModel(MovieMetaData movieData)
        {
            MovieData = movieData;
        }
    }
}
