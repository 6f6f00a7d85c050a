/*
 * Wraps one upcoming showtime as a list row and turns the user's gestures on it into actions. A
 * tap re-checks that the showtime can still be sold before it opens the ticket purchase flow as a
 * modal. A press opens movie details, a long press shows an info popup, and a trailer command
 * plays the movie's primary trailer. The refresh callback passed in at construction is the row's
 * only link back to its owning list; it runs when the user confirms the "passed" alert, so the
 * list can reload. Each command catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Mopups.Services;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using Microsoft.Maui.Devices;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class GoNowShowtimeViewModel : TalvabexViewModel
    {
        /// <summary>
        /// The source generator turns this field into a public GoNowShowtime property; every
        /// command reads it and returns early when it is null.
        /// </summary>
        [ObservableProperty]
        private Web.Umbraco.Mobile.ApiModels.GoNowShowtime _goNowShowtime;

        /// <summary>
        /// Supplied by the owning list and invoked only through OnRefreshAction.
        /// </summary>
        private Func<Task> RefreshAction { get; set; }

        /// <summary>
        /// True only when the movie has a non-blank primary trailer URL; a null anywhere along the
        /// chain yields false. PlayTrailer checks it too, so the overlay and the command agree.
        /// </summary>
        public bool ShowTrailerOverlay
        {
            get
            {
                return !string.IsNullOrWhiteSpace(GoNowShowtime?.Movie?.PrimaryTrailer?.Url);
            }
        }

        public GoNowShowtimeViewModel(Web.Umbraco.Mobile.ApiModels.GoNowShowtime gns, Func<Task> refreshAction)
        {
            RefreshAction = refreshAction;
            GoNowShowtime = gns;
        }

        [RelayCommand]
        private async Task GoNowShowtimeSelected()
        {
            try
            {
                if (GoNowShowtime == null)
                {
                    return;
                }

                // The tap is recorded before the sellability check, so taps on expired showtimes
                // are counted as well.
                TrackAnalytics(AnalyticsActions.GoNowItemTapped);

                // Sellability is judged against the currently selected theater. A showtime that
                // stopped being sellable after the list loaded ends here with an alert whose
                // button reloads the list, and no navigation happens.
                if (!GoNowShowtime.Showtime.IsSellable(MobileApp.Instance?.SelectedTheater))
                {
                    var title = "Showtime Not Available";
                    var msg = "The showtime you selected has passed.";
                    var btn = "Refresh Page";
                    ShowAlert(title, () =>
                    {
                        OnRefreshAction();
                    }, msg, btn);
                    return;
                }

                // Click tracking receives the id, title and start time, and only for sellable
                // showtimes.
                TealiumService.TrackShowtimeClick(
                    GoNowShowtime.LanrovoId, 
                    GoNowShowtime.Title, 
                    GoNowShowtime.Showtime.StartTime);

                
                // The purchase page gets the movie, the showtime and a purchase URL built for the
                // selected theater.
                var p = new BuyTicketsPurchaseViewModel.Parameters()
                {
                    Movie = GoNowShowtime.Movie,
                    Showtime = GoNowShowtime.Showtime,
                    PurchaseUrl = new BuyTicketsUrlHelper(MobileApp.Instance.SelectedTheater, GoNowShowtime.Movie, GoNowShowtime.Showtime, null, null).GetPurchaseUrl(true)
                };
                await NavigateModal<BuyTicketsPurchaseViewModel, BuyTicketsPurchaseViewModel.Parameters>(p,true);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Lets the synchronous alert callback start the asynchronous refresh; the alert does not
        /// wait for the refresh to finish.
        /// </summary>
        private async void OnRefreshAction()
        {
            await RefreshAction.Invoke();
        }

        [RelayCommand]
        public async Task Pressed()
        {
            if (GoNowShowtime != null)
            {
                try
                {
                    // The detail page parameters combine this item's movie id with the app-wide
                    // selected theater and date.
                    var p = new MovieDetailViewModel.Parameters();
                    p.LanrovoId = GoNowShowtime.LanrovoId;
                    p.Theater = MobileApp.Instance.SelectedTheater;
                    p.SelectedDate = MobileApp.Instance.SelectedDate;
                    await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(p, true);
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
            }
        }

        [RelayCommand]
        private async Task LongPressed()
        {
            if (GoNowShowtime != null)
            {
                try
                {
                    // The haptic pulse comes before any other work, so it is felt even if building
                    // or pushing the popup throws.
                    HapticFeedback.Default.Perform(HapticFeedbackType.LongPress);
                    TrackAnalytics(AnalyticsActions.GoNowItemLongPressed);

                    var p = new MovieDetailViewModel.Parameters();
                    p.LanrovoId = GoNowShowtime.LanrovoId;
                    p.Theater = MobileApp.Instance.SelectedTheater;
                    // Unlike Pressed, this uses Theater mode and passes no date.
                    p.MovieDetailMode = MovieDetailMode.Theater;
                    var vm = new MovieInfoPopupViewModel(GoNowShowtime.Movie.ToMovieMetaData(), p);
                    var page = new MovieInfoPopUpPage() { BindingContext = vm };
                    // The page is pushed onto the popup stack over the current page rather than
                    // navigated to.
                    await MopupService.Instance.PushAsync(page);
                }
                catch (Exception ex)
                {
                    MobileApp.Instance.LogException(ex);
                }
            }
        }

        [RelayCommand]
        private async Task PlayTrailer()
        {
            try
            {
                if (GoNowShowtime == null)
                {
                    return;
                }

                if (!ShowTrailerOverlay) 
                {
                    return;
                }

                // The trailer URL is re-checked on the converted metadata, because that object is
                // what the player receives.
                var movieMetaData = GoNowShowtime?.Movie?.ToMovieMetaData();

                if (movieMetaData == null ||
                    movieMetaData == null ||
                    string.IsNullOrWhiteSpace(movieMetaData?.PrimaryTrailer?.Url))
                {
                    return;
                }

                // When no video service is registered, the command does nothing.
                var playerService = ServiceHelper.GetService<ITalvabexVideoService>();
                if (playerService == null)
                {
                    return;
                }

                await playerService.PlayTrailer(movieMetaData.PrimaryTrailer.Url, movieMetaData);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        private void TrackAnalytics(string action)
        {
            if (GoNowShowtime == null)
            {
                return;
            }

            try
            {
                // The customer id is the logged-in customer's id, or "Guest" when no one is logged
                // in.
                var additionalDataDict = new Dictionary<string, string>();
                if (Account.Instance.IsLoggedIn)
                {
                    additionalDataDict.Add("Customer Id", Account.Instance.Customer.Id.ToString());
                }
                else
                {
                    additionalDataDict.Add("Customer Id", "Guest");
                }
                additionalDataDict.Add("Movie Id", GoNowShowtime.Movie.LanrovoId.ToString());
                // When Showtime is null, the stored value is null rather than an exception.
                additionalDataDict.Add("ShowtimeId", GoNowShowtime.Showtime?.Id.ToString());

                Analytics.MeasureEvent(action, additionalDataDict, false);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

    }
}
