/*
 * Loads one promoted movie from IMovieClient and decides whether its panel is shown, based on a
 * tracking record that MobileApp stores under a composite key built from the movie's ID and "HM-".
 * LoadData fetches the movie, passes its tracking record to UpdateHotMovieTracking, and copies the
 * record's ShowView flag into ShowHotMoviePanel. Tapping the panel logs an analytics event and
 * opens the movie's detail page as a root page. Dismissing it sets ShowView to false in the stored
 * record, logs an event, hides the panel and sends HotMovieDismissedMessage. Analytics failures
 * are logged and reported rather than thrown.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class HotMovieViewModel : TalvabexViewModel
    {
        #region Properties

        /// <summary>
        /// Returns -1 when no movie is loaded. That value is used for navigation and for a new
        /// tracking record's Id.
        /// </summary>
        public int LanrovoId => _movieMini?.LanrovoId ?? -1;

        public string HiResMoviePosterUrl => _movieMini?.HiResMoviePosterUrl;

        public string MovieTitle => _movieMini?.Title;

        private MovieMini _movieMini;
        public MovieMini MovieMini
        {
            get => _movieMini;
            private set
            {
                // SetProperty returns false when the value is unchanged, so the three derived
                // properties are only re-announced on a real change.
                if (SetProperty(ref _movieMini, value))
                {
                    OnPropertyChanged(nameof(LanrovoId));
                    OnPropertyChanged(nameof(HiResMoviePosterUrl));
                    OnPropertyChanged(nameof(MovieTitle));
                }
            }
        }

        private bool _showHotMoviePanel;
        public bool ShowHotMoviePanel
        {
            get => _showHotMoviePanel;
            private set => SetProperty(ref _showHotMoviePanel, value);
        }

        public ICommand NavigateToMovieCommand { get; private set; }
        public ICommand DismissCommand { get; private set; }

        #endregion Properties

        #region Constants
        /// <summary>
        /// This text and the one below are sent as the EventType of the analytics event.
        /// </summary>
        private const string MovieDetailViewNavigatedTo = "Movie Detail View Navigated To";
        private const string HotMovieViewDismissed = "Hot Movie View Dismissed";
        #endregion Constants

        #region Fields
        private readonly IMovieClient _movieClient;
        #endregion Fields

        #region Execution Commands
        public HotMovieViewModel()
        {
            NavigateToMovieCommand = SetupAsyncCommand(NavigateToMovieHandler);
            DismissCommand = SetupCommand(DismissHandler);
            // The client is fetched once here and used by every LoadData call.
            _movieClient = ServiceHelper.GetService<IMovieClient>();
        }

        public async Task LoadData()
        {
            IsBusy = true;

            try
            {
                var response = await _movieClient.GetHotMoviePanel();

                // An empty or null response hides the panel. If the call throws, the exception is
                // logged and ShowHotMoviePanel keeps its previous value.
                if (response?.Data != null)
                {
                    MovieMini = response.Data;
                    // Runs before the lookup below so that a movie without a stored record has a
                    // new one, with ShowView true, handed to UpdateHotMovieTracking.
                    StartHotMovieTracking(MovieMini);
                    HotMovieTracking hotMovieTracking = MobileApp.Instance.GetHotMovieTracking(StringExtensions.CreateCompositeKey(MovieMini.LanrovoId.ToString(), "HM-"));
                    // The panel is shown only while the stored record still has ShowView true,
                    // which DismissHotMovie clears.
                    ShowHotMoviePanel = hotMovieTracking.ShowView;
                }
                else
                    ShowHotMoviePanel = false;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task NavigateToMovieHandler()
        {
            TrackHotMovieViewModel(MovieTitle, MovieDetailViewNavigatedTo);
            // The detail page is opened as a root page, with only LanrovoId set in its parameters.
            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(ps: new MovieDetailViewModel.Parameters { LanrovoId = LanrovoId }, isRootPage: true);
        }

        private void DismissHandler()
        {
            DismissHotMovie();
            // DismissHotMovie is public and does not send the message itself, so only a dismissal
            // through DismissCommand notifies listeners.
            WeakReferenceMessenger.Default.Send(new HotMovieDismissedMessage(false));
        }

        public void DismissHotMovie()
        {
            // With no movie loaded, no tracking record or analytics event is touched, but the
            // panel is still hidden.
            if (MovieMini != null)
            {
                HotMovieTracking hotMovieTracking = MobileApp.Instance.GetHotMovieTracking(StringExtensions.CreateCompositeKey(MovieMini.LanrovoId.ToString(), "HM-"));
                hotMovieTracking.ShowView = false;
                MobileApp.Instance.UpdateHotMovieTracking(hotMovieTracking);
                TrackHotMovieViewModel(MovieTitle, HotMovieViewDismissed);
            }

            ShowHotMoviePanel = false;
        }

        private void StartHotMovieTracking(MovieMini movieMini)
        {
            // Reads MovieMini.LanrovoId from the property rather than from the movieMini argument.
            HotMovieTracking hotMovieTracking = MobileApp.Instance.GetHotMovieTracking(StringExtensions.CreateCompositeKey(MovieMini.LanrovoId.ToString(), "HM-"));
            if (hotMovieTracking == null)
                hotMovieTracking = CreateHotMovieTrackingItem();
            MobileApp.Instance.UpdateHotMovieTracking(hotMovieTracking);
        }

        private HotMovieTracking CreateHotMovieTrackingItem()
        {
            return new HotMovieTracking
            {
                Id = LanrovoId.ToString(),
                ShowView = true
            };
        }
        #endregion

        #region Analytics
        /// <summary>
        /// Send when HotMovieView is tapped or dismissed.
        /// </summary>
        /// <param name="Movie_Title">Movie title of the Hot Movie</param>
        /// <param name="EventType">Name of the event.</param>
        public void TrackHotMovieViewModel(string Movie_Title, string EventType)
        {
            try
            {
                // The page name, event type and movie title go into a single HotMovieViewDisplayed
                // event, for taps and dismissals alike.
                string pageName = GetCurrentPageName();
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { AnalyticsHotMovieParams.PageName, pageName },
                    { AnalyticsHotMovieParams.EventType, EventType },
                    { AnalyticsHotMovieParams.MovieTitle, Movie_Title }
                };
                Analytics.MeasureEvent(AnalyticsEventIds.HotMovieViewDisplayed, data, false);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                MobileApp.Instance.TraceWarn("HotMovieViewModel", ex.ToString());
                Analytics.ReportException(ex, null);
            }
        }

        #endregion
    }
}
