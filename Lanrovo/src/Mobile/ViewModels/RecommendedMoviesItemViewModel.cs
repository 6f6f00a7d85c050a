/*
 * View model for one card in a recommended-movies rail, wrapping a MovieMetaData. It keeps its
 * watch-list flag in sync by listening for watch-list change messages and by re-querying the
 * account after its own toggle. Its commands open movie details, play the trailer or toggle the
 * watch list. Clicks and trailer plays are reported to analytics as rail events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RecommendedMoviesItemViewModel : TalvabexViewModel
    {
        readonly MovieMetaData _recommendedItem;

        [ObservableProperty]
        private bool _isInWatchList;

        [ObservableProperty]
        private bool _showTrailerOverlay;

        public RecommendedMoviesItemViewModel(MovieMetaData recommendedItem)
        {    
            // WeakReferenceMessenger keeps only a weak reference to this recipient, so the item
            // can be garbage-collected without unregistering.
            WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, OnWatchListChanged);
            _recommendedItem = recommendedItem;
           // Seeds the flag from the account's current watch list so the card is correct before
           // any message arrives.
           IsInWatchList = Account.Instance.IsMovieInWatchList(_recommendedItem.LanrovoId);
        }
        public string RecommendedItemImageUrl => _recommendedItem.PrimaryMovieStill;

        public string RecommendedItemTitle => _recommendedItem.Title;
        public string RecommendedItemText => _recommendedItem.RecommendationText;

        public int LanrovoId => _recommendedItem.LanrovoId;

        void OnWatchListChanged(object r, WatchListChangeMessage message)
        {
            // Every WatchListChangeMessage triggers a fresh lookup, whatever movie it concerns, so
            // each card re-checks its own id.
            IsInWatchList = Account.Instance.IsMovieInWatchList(LanrovoId) ? true : false;
        }

        [RelayCommand]
        async Task GetTicketsClicked()
        {
            // The analytics event is sent before navigation starts, so it is recorded even if
            // navigation fails.
            TrackRecommendedMovieRails(LanrovoId, RecommendedItemText);
            MovieDetailViewModel.Parameters parameters = new MovieDetailViewModel.Parameters();
            parameters.LanrovoId = _recommendedItem.LanrovoId;
            parameters.Theater = MobileApp.Instance.SelectedTheater;
            parameters.SelectedDate = MobileApp.Instance.SelectedDate;

            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(parameters, true);
        }

        [RelayCommand]
        async Task PlayTrailer()
        {
            // Without a trailer URL the command returns early and no analytics event is sent.
            if (String.IsNullOrEmpty(_recommendedItem.PrimaryTrailer?.Url)) return;
            var service = ServiceHelper.GetService<ITalvabexVideoService>();
            if (service != null)
            {
                await service.PlayTrailer(_recommendedItem.PrimaryTrailer.Url, (MovieMetaData)_recommendedItem);
            }
            // The trailer event is still tracked when the video service cannot be resolved and
            // nothing plays.
            TrackRecommendedMovieRails(LanrovoId, RecommendedItemText, true);
        }

        [RelayCommand]

        async Task WatchList()
        {
            try
            {
                // For a logged-out user the command does nothing.
                if (Account.Instance.IsLoggedIn)
                {
                    // The confirmation text mentions a reminder only when notifications are
                    // allowed.
                    var addedToMessage = Settings.NotificationsAllowed ? "Added to Watch List & Reminder Set" : "Added to Watch List";
                    var removedFromMessage = "Removed from your watch list";
                    await ToggleFavoriteMovieStatus(_recommendedItem?.Title, LanrovoId, addedToMessage, removedFromMessage);
                    // Re-reads the membership after the toggle so the flag matches the account.
                    IsInWatchList = Account.Instance.IsMovieInWatchList(LanrovoId);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }
        /// <summary>
        /// When itemText is null no event is sent. For filmId 42 the element name reads "rec movie
        /// rail_&lt;type&gt;|42 clicked", or ends in "trailer" when isTrailer is true.
        /// </summary>
        public void TrackRecommendedMovieRails(int filmId, string itemText = null, bool isTrailer = false)
        {
            try
            {
                if (itemText != null)
                {
                    var recType = GetRecType(itemText);
                    var elementName = isTrailer ? $"rec movie rail_{recType}|{filmId} trailer" : $"rec movie rail_{recType}|{filmId} clicked";
                    Dictionary<string, string> properties = new() { { AnalyticsRecommendedMovieParams.ElementName, elementName } };
                    Analytics.MeasureEvent(AnalyticsEventIds.Click, properties);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }
    }
}
