/*
 * Presents one featured movie in a scroller: its promo image, title, text, call-to-action label
 * and trailer come straight from the wrapped movie. Commands open the movie detail page, play the
 * trailer or add and remove the movie from the watch list. Detail navigation from a tap builds its
 * parameters from SearchMode and ZipCode, falling back to the app's selected theater. The
 * call-to-action instead passes the selected theater and date. Watch-list actions do nothing
 * unless the app setting enables them, and signed-out users are first sent to sign in.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;
using MauiAppPopup = Microsoft.Maui.Controls.Application;
using Microsoft.Maui.Graphics.Converters;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;


namespace Lanrovo.Mobile.ViewModels
{
    public partial class FeaturedScrollerItemViewModel : TalvabexViewModel
    {
        /// <summary>
        /// May be null; the display getters then return null and LanrovoMovieId returns -1.
        /// </summary>
        private readonly BasicMovie _featuredMovie = null;

        /// <summary>
        /// Chooses which location data SetupMovieDetailParameters adds; the default Unlocated falls
        /// through to the selected-theater branch.
        /// </summary>
        [ObservableProperty]
        MovieDetailMode _searchMode = MovieDetailMode.Unlocated;

        /// <summary>
        /// Used only when SearchMode is ZipCode.
        /// </summary>
        [ObservableProperty]
        string _zipCode; //zip code

        /// <summary>
        /// Filled by GetLikedStatus from the account's watch list.
        /// </summary>
        [ObservableProperty]
        bool _toggleFavoriteMovieStatus;

        /// <summary>
        /// Set true by FeaturedFavoriteMovieStatus after navigating a signed-out user to sign in;
        /// it is reset at the start of each run and on error.
        /// </summary>
        public bool ToggleThisMovieInWatchList = false;

        public FeaturedScrollerItemViewModel(BasicMovie featuredMovie)
        {
            _featuredMovie = featuredMovie;
        }

        public string FeaturedItemImageUrl
        {
            get
            {
                return _featuredMovie?.PromoImage;
            }
        }

        public string FeaturedItemTitle
        {
            get
            {
                return _featuredMovie?.Title;
            }
        }

        public string FeaturedItemText
        {
            get
            {
                return _featuredMovie?.PromoText;
            }
        }

        public string CTAText
        {
            get
            {
                return _featuredMovie?.CTAButtonText;
            }
        }


        [RelayCommand]
        async Task CallToAction()
        {
            // A blank CTA label, including when there is no movie, makes the call-to-action do
            // nothing.
            if (!string.IsNullOrWhiteSpace(this.CTAText))
            {
                await OpenMovieDetailsPage();
            }
        }

        async Task OpenMovieDetailsPage()
        {
            // Unlike FeatureMovieTapped, this ignores SearchMode and always passes the app's
            // selected theater and date.
            var parameters = new MovieDetailViewModel.Parameters
            {
                LanrovoId = _featuredMovie.LanrovoId,
                Theater = MobileApp.Instance.SelectedTheater,
                SelectedDate = MobileApp.Instance.SelectedDate,
            };

            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(parameters, true);
        }

		public int LanrovoMovieId
		{
			get
			{
				if (_featuredMovie != null)
				{
					return _featuredMovie.LanrovoId;
				}
				// -1 means no movie is wrapped.
				return -1;
			}
		}

		public Trailer PrimaryTrailer
		{
			get
			{
				return _featuredMovie?.PrimaryTrailer;
			}
		}

		public bool IsWatchListEnabled
		{
			get
			{
				// Read on every access, so a change to the setting applies without rebuilding the
				// item.
				return MobileApp.Instance.Settings.WatchListActive;
			}                
		}	    

        public void GetLikedStatus()
		{
			// With the watch list off, ToggleFavoriteMovieStatus keeps its previous value.
			if (IsWatchListEnabled)
			{
				ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(_featuredMovie.LanrovoId);
			}
		}

        [RelayCommand]
        async Task FeaturedFavoriteMovieStatus()
        {
			if (!IsWatchListEnabled)
			{
				// Returns before IsBusy is touched, so a disabled watch list causes no busy
				// flicker.
				return;
			}

			try
			{
                IsBusy = true;
				// Cleared first so the flag is true only when the sign-in navigation finished
				// without an exception.
				ToggleThisMovieInWatchList = false;
				if (Account.Instance.IsLoggedIn)
				{
					// A logged-in user toggles the movie directly; anyone else is sent to sign in
					// and the movie is toggled once signed in.
					await ToggleFavoriteMovieStatus(_featuredMovie!.Title, _featuredMovie!.LanrovoId); 
				} else { 
					await Navigate<SignInViewModel>(true);
					ToggleThisMovieInWatchList = true;
				}

			}
			catch (Exception ex)
			{
				// A failure during sign-in navigation or while toggling is logged and not
				// rethrown, and the flag stays false.
				ToggleThisMovieInWatchList = false;
				MobileApp.Instance?.LogException(ex);
			}
			finally
			{
                IsBusy = false;
			}
		}

        [RelayCommand]
        async Task FeatureMovieTapped()
        {
            try
            {
                // A failure while building the parameters or navigating is logged, so a tap never
                // throws into the UI.
                var movieDetailParameters = SetupMovieDetailParameters(_featuredMovie);
                await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(movieDetailParameters, true);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
		}

        MovieDetailViewModel.Parameters SetupMovieDetailParameters(BasicMovie featuredMovie)
        {
            MovieDetailViewModel.Parameters movieDetailParameters = new MovieDetailViewModel.Parameters();
            movieDetailParameters.LanrovoId = featuredMovie.LanrovoId;
            // With ZipCode, both the zip and the mode are set. With GeoCoordinates, only the mode
            // is set. Otherwise the theater mode is used if a theater is selected, else only
            // LanrovoId is filled.
            if (SearchMode == MovieDetailMode.ZipCode)
            {
                movieDetailParameters.ZipCode = ZipCode;
                movieDetailParameters.MovieDetailMode = MovieDetailMode.ZipCode;
            }
            else if (SearchMode == MovieDetailMode.GeoCoordinates)
            {
                movieDetailParameters.MovieDetailMode = MovieDetailMode.GeoCoordinates;
            }
            else
            {
                if (MobileApp.Instance.SelectedTheater != null)
                {
                    movieDetailParameters.Theater = MobileApp.Instance.SelectedTheater;
                    movieDetailParameters.MovieDetailMode = MovieDetailMode.Theater;
                }
            }

            return movieDetailParameters;
        }

        [RelayCommand]
        async Task PlayTrailer()
        {
            try
            {
                // With no trailer or a blank trailer URL, nothing is played.
                if (string.IsNullOrWhiteSpace(PrimaryTrailer?.Url) || string.IsNullOrWhiteSpace(PrimaryTrailer?.Url)) return;
                // The video service is resolved on each call; if none is registered, the tap is
                // ignored.
                var videoService = ServiceHelper.GetService<ITalvabexVideoService>();
                if (videoService == null)
                {
                    return;
                }

                await videoService.PlayTrailer(PrimaryTrailer.Url, _featuredMovie.ToMovieMetaData());

            }
            catch (Exception ex)
            {
                // Playback errors are logged and swallowed.
                MobileApp.Instance?.LogException(ex);
            }

        }

    }
}
