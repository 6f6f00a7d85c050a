/*
 * Backs a popup that summarizes one movie: it formats the runtime and rating, shows the still or a
 * placeholder for the current theme, and shows the watch-list state with icons chosen by theme.
 * Its three commands act from the popup. The call to action closes the popup and then navigates to
 * the movie detail page with the parameters captured at construction. The watch-list toggle
 * updates the list for signed-in users, and for anyone else it closes the popup and opens sign-in.
 * The trailer command closes the popup and plays the primary trailer. The popup is always closed
 * before any navigation or playback starts.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Mopups.Services;
namespace Lanrovo.Mobile.ViewModels
{
    public partial class MovieInfoPopupViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Kept only to be passed on to the detail navigation when the call to action is tapped.
        /// </summary>
        MovieDetailViewModel.Parameters _movieDetailParameters;
        /// <summary>
        /// Both icons are chosen once in the constructor by the current theme, and WatchListIcon
        /// only picks between them.
        /// </summary>
        FileImageSource _watchListActiveImage;
        FileImageSource _watchListInActiveImage;
        [ObservableProperty]
        string _movieStill;
        public MovieMetaData MovieMeta{ get; private set; }
        public string RunTime
        {
            get
            {
                // RunTime holds minutes, for example 135 becomes 2 hr 15 min.
                TimeSpan time = TimeSpan.FromMinutes(MovieMeta.RunTime);
                return $"{time.Hours} hr {time.Minutes} min";
            }
        }
        public string MpaaRating => MovieMeta.MpaaRating;
        /// <summary>
        /// A null or empty text falls back to "Learn More".
        /// </summary>
        public string CTA_Text => !string.IsNullOrEmpty(MovieMeta.CTATextForWatchList) ? MovieMeta.CTATextForWatchList : "Learn More";
        /// <summary>
        /// The result is compared with true, so any other result shows the inactive icon.
        /// </summary>
        public FileImageSource WatchListIcon => Account.Instance.IsMovieInWatchList(MovieMeta.LanrovoId) == true ? _watchListActiveImage : _watchListInActiveImage;
        /// <summary>
        /// A URL of only whitespace also counts as missing here.
        /// </summary>
        public bool ShowTrailerOverlay => !string.IsNullOrWhiteSpace(MovieMeta?.PrimaryTrailer?.Url);

        public MovieInfoPopupViewModel(MovieMetaData movieMetaData, MovieDetailViewModel.Parameters movieDetailParameters)
        {
            MovieMeta = movieMetaData;
            _movieDetailParameters = movieDetailParameters;
            _watchListActiveImage = new FileImageSource { File = App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.watchListActiveImage_1 : App.Current.NamedResources.watchListActiveImage_2 };
            _watchListInActiveImage = new FileImageSource { File = App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.watchListDisabledImage_1 : App.Current.NamedResources.watchListDisabledImage_2 };
            // With no still, a placeholder for the current theme is shown instead.
            if (string.IsNullOrEmpty(MovieMeta.PrimaryMovieStill))
            {
                MovieStill = App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
            }
            else
            {
                MovieStill = MovieMeta.PrimaryMovieStill;
            }
            Analytics.MeasureScreen(AnalyticsScreenNames.MovieInfoPopup);
            AutoTrackTealiumPageView = true;
        }

        [RelayCommand]
        async Task CTA_Tapped()
        {
            // The popup is closed before navigating, so the detail page opens once the popup has
            // gone.
            await MopupService.Instance.PopAsync(true);
            await this.Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(_movieDetailParameters, true);
        }

        [RelayCommand]
        async Task ToggleWatchList()
        {
            if (Account.Instance.IsLoggedIn == true)
            {
                string watchListAdded = "Added to your watch list";
                string watchListRemoved = "Removed from your watch list";
                // A missing movie passes id 0.
                await ToggleFavoriteMovieStatus(MovieMeta?.Title, MovieMeta?.LanrovoId??0, watchListAdded, watchListRemoved);
                // WatchListIcon is a computed property, so its change must be raised by hand after
                // the toggle.
                RaisePropertyChanged(nameof(WatchListIcon));
            }
            else
            {
                // Signed-out users are sent to sign-in, and the popup is closed first.
                await MopupService.Instance.PopAsync(true);
                await this.Navigate<SignInViewModel>(true);
            }
        }

        [RelayCommand]
        async Task PlayTrailer()
        {
            // The check runs before the popup closes, so with no trailer the popup stays open.
            if (string.IsNullOrWhiteSpace(MovieMeta?.PrimaryTrailer?.Url))
            {
                return;
            }
            await MopupService.Instance.PopAsync(true);
            ITalvabexVideoService service = ServiceHelper.GetService<ITalvabexVideoService>();
            // With no service, the popup is already closed and nothing plays.
            if (service != null)
            {
                await service.PlayTrailer(MovieMeta.PrimaryTrailer.Url, MovieMeta);
            }
        }
    }
}
