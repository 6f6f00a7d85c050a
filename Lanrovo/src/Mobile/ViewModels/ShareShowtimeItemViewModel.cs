/*
 * Backs a share cell placed among a block's start times. Tapping it records analytics and then
 * opens a share popup for the theatre, the movie and the sellable showtimes passed in. A spacer
 * instance shows no text and ignores taps, so it can fill a grid cell without acting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services.Teal;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Mopups.Pages;
using Mopups.Services;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Views;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ShareShowtimeItemViewModel : StartTimeViewModel
    {
        [ObservableProperty]
        private List<StartTimeViewModel> _sellableShowtimes;

        [ObservableProperty]
        private bool _isSpacer;

        public string ShareText
        {
            get
            {
                // A spacer shows an empty label; otherwise the label is split over two lines.
                if (IsSpacer)
                    return string.Empty;
                else
                    return "Share" + Environment.NewLine + "Showtimes";
            }
        }

        [RelayCommand]
        public async Task ShareShowtimeTapped()
        {
            if (IsSpacer)
                return;

            // Analytics runs before the popup and catches its own errors, so a tracking failure
            // does not block sharing.
            CaptureSharedTappedAnalytics();

            var shareShowTimesViewModel = new ShowtimesShareViewModel(this.Theater, this.Movie, SellableShowtimes);
            var popup = new TalvabexShowtimeSharePopup{ BindingContext = shareShowTimesViewModel };
            // Skipped when a popup is already showing, which keeps double taps from opening two
            // share popups.
            if (MopupService.Instance.PopupStack.Count == 0)
                await MopupService.Instance.PushAsync(popup);
        }

        public ShareShowtimeItemViewModel(List<StartTimeViewModel> sellableShowtimes,
            BasicTheater theater, string printTypeName, BasicShowtime startTime, BasicMovie movie)
        {
            _sellableShowtimes = sellableShowtimes;

            Movie = movie;
            Theater = theater;
        }

        private void CaptureSharedTappedAnalytics()
        {
            try
            {
                string pageName = GetCurrentPageName();
                var movieIdAndName = $"{Movie.LanrovoId} - {Movie.Title}";

                var eventAnalyticsData = new Dictionary<string, string>()
                {
                    { "PageName",  pageName},
                    { "TheaterIdAndName", $"{Theater.Id} - {Theater.Name}" },
                    { "MovieIdAndName", movieIdAndName}
                };

                Analytics.MeasureEvent(AnalyticsCategory.Share, eventAnalyticsData);


                // The second tracker gets only the combined movie id and title string, under its
                // own key.
                var shareTealAnalyticsData = new Dictionary<string, object>();
                shareTealAnalyticsData.SafeAdd("share_movie_id", movieIdAndName);

                TealiumService.TrackEvent("share_showtime", shareTealAnalyticsData);
            }
            catch (Exception exc)
            {
                // Failures are logged and also traced as warnings, and are not rethrown.
                MobileApp.Instance.LogException(exc);
                MobileApp.Instance.TraceWarn(nameof(ShareShowtimeItemViewModel), exc.ToString());
            }
        }
    }
}
