/*
 * Loads one theater's movies, showtimes and discounts for a chosen date and turns them into lists
 * a page can bind to. LoadTheaterInfo fetches through ITheaterClient, stores the raw lists, builds
 * per-showtime view models, then derives a distinct list of start hours from them. IsBusy brackets
 * the whole load, IsInitialized becomes true only when every step succeeds, and failures go to
 * TryAgainHandleException. GroupByStartHour is a separate public helper that buckets showtime view
 * models by an hour label.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TheaterShowtimesViewModel : TalvabexViewModel
    {
        [ObservableProperty] private BasicTheater _theater;
        [ObservableProperty] private List<BasicMovie> _movies;
        [ObservableProperty] private List<ShowtimesByMovieId> _showtimesByMovieIds;
        [ObservableProperty] private List<Discount> _discounts;
        [ObservableProperty] private List<MovieShowtimeViewModel> _moviesByShowtimeViewModels;
        [ObservableProperty] private List<ShowtimeGroup> _showtimesGroupedByHour;
        [ObservableProperty] private List<DateTime> _showtimesByHour;

        public enum Tab
        {
            MoviesByTitle,
            Showtimes
        }

        private ITheaterClient _theaterClient;

        public TheaterShowtimesViewModel(BasicTheater theater, ICommand tryAgainCommand) : base()
        {
            // The constructor writes the backing fields directly, so no change notifications are
            // raised. The two view-model lists it does not set stay null until a load succeeds.
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            _showtimesByHour = new List<DateTime>();
            _theater = theater;
            _movies = new List<BasicMovie>();
            _showtimesByMovieIds = new List<ShowtimesByMovieId>();
            _discounts = new List<Discount>();
            TryAgainHeaderText = "Theater Showtimes";
            TryAgainHelpText = "Unable to download theater showtimes.";
            TryAgainCommand = tryAgainCommand;
        }

        public async Task LoadTheaterInfo(DateTime selectedDate)
        {
            IsBusy = true;
            // Cleared first so a page does not treat data from an earlier date as current while
            // this load runs or after it fails.
            IsInitialized = false;

            try
            {
                var theaterShowtimesResponse = await _theaterClient.TheaterShowTimes(Theater.Id, selectedDate);

                Movies = theaterShowtimesResponse.Data.Movies;
                ShowtimesByMovieIds = theaterShowtimesResponse.Data.ShowtimesByMovieIds;
                Discounts = theaterShowtimesResponse.Data.Discounts;
                MoviesByShowtimeViewModels = MovieShowtimeViewModel.FromShowtimesByMovieIds(theaterShowtimesResponse.Data.ShowtimesByMovieIds, theaterShowtimesResponse.Data.Movies, Theater);
                // Must follow the line above, because it reads MoviesByShowtimeViewModels rather
                // than the response.
                ShowtimesByHour = GetShowtimesByHours(MoviesByShowtimeViewModels);
                IsInitialized = true;
            }
            catch (Exception exception)
            {
                TryAgainHandleException(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void TryAgainHandleException(Exception exception)
        {
            // An unsupported app version swaps the main page for the new-version screen instead of
            // offering a retry; every other exception shows the try-again view and is logged.
            if (exception is AppVersionNotSupportedException)
            {
                this.SetMainPage<NewVersionViewModel>(false);
            }
            else
            {
                ShowTryAgain = true;
                MobileApp.Instance.LogException(exception);
            }
        }

        private List<DateTime> GetShowtimesByHours(List<MovieShowtimeViewModel> moviesByShowtimeViewModels)
        {
            List<DateTime> showtimesByHour = new List<DateTime>();
            foreach (MovieShowtimeViewModel movieShowtimeViewModel in moviesByShowtimeViewModels)
            {
                DateTime startTime = movieShowtimeViewModel.Showtime.StartTime;
                // Truncates to the hour, so 7:15 and 7:45 on the same day both become 7:00;
                // Distinct then keeps one of them, in first-seen order, not sorted.
                var newDate = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, 0, 0);
                showtimesByHour.Add(newDate);
            }

            return showtimesByHour.Distinct().ToList();
        }

        public List<ShowtimeGroup> GroupByStartHour(IEnumerable<MovieShowtimeViewModel> movieShowtimeViewModels)
        {
            var showtimeGroups = new List<ShowtimeGroup>();
            foreach (var movieShowtimeViewModel in movieShowtimeViewModels)
            {
                // The label uses the current culture's format, so 19:30 gives "7 pm" where the
                // designator is PM. Groups are keyed by this label alone, so the same hour on
                // different dates shares a group.
                string hourLabel = movieShowtimeViewModel.Showtime.StartTime.ToString("h tt").ToLowerInvariant();
                // Linear search over the groups; groups keep the order in which their first
                // showtime appeared.
                var showtimeGroup = showtimeGroups.FirstOrDefault(x => x.Key == hourLabel);
                if (showtimeGroup != null)
                {
                    showtimeGroup.Add(movieShowtimeViewModel);
                }
                else
                {
                    showtimeGroup = new ShowtimeGroup(hourLabel, new List<MovieShowtimeViewModel>());
                    showtimeGroup.Add(movieShowtimeViewModel);
                    showtimeGroups.Add(showtimeGroup);
                }
            }

            return showtimeGroups;
        }
    }
}
