/*
 * View model for one movie tile. It shows a trailer overlay and the watch-list state, toggles the
 * watch-list entry, and opens the movie's detail page, a long-press popup or its trailer.
 * Initialize must run after construction, because it fills ShowTrailerOverlay and
 * ToggleFavoriteMovieStatus from the metadata passed to the constructor. Tap and long-press both
 * build their navigation parameters through SetupMovieDetailParameters, so both open the same
 * location context.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;

using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Maui.ApplicationModel;

using Mopups.Pages;
using Mopups.Services;

using System;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieItemViewModel : TalvabexViewModel
{
    [ObservableProperty]
    private MovieMetaData _movieMetaData;

    [ObservableProperty]
    private MovieDetailMode _searchMode = MovieDetailMode.Unlocated;

    [ObservableProperty]
    private bool _toggleFavoriteMovieStatus;

    [ObservableProperty]
    private bool _showTrailerOverlay;

    [ObservableProperty]
    private string _zipCode;

    /// <summary>
    /// Set once the sign-in navigation of a signed-out tap completed, so the toggle runs after
    /// sign-in; false otherwise.
    /// </summary>
    public bool ToggleThisMovieInWatchList;
    public bool IsWatchListEnabled => MobileApp.Instance.Settings.WatchListActive;

    public int LanrovoMovieId => MovieMetaData.LanrovoId;

    public MovieItemViewModel(MovieMetaData movieMetaData, MovieDetailMode _searchMode, string zipCode)
    {
        MovieMetaData = movieMetaData;
        SearchMode = _searchMode;
        ZipCode = zipCode;
    }

    public override Task Initialize()
    {
        // The overlay is only offered when a non-blank trailer URL exists.
        ShowTrailerOverlay = !string.IsNullOrWhiteSpace(MovieMetaData?.PrimaryTrailer?.Url);
        if (IsWatchListEnabled)
        {
            // The starting favourite state is read from the account only when the watch-list
            // feature is active; otherwise it keeps its default of false.
            ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(MovieMetaData.LanrovoId);
        }

        return base.Initialize();
    }

    /// <summary>
    /// Does nothing when the watch list is disabled. Signed-out users are sent to sign-in instead,
    /// and the film is toggled once they have signed in.
    /// </summary>
    [RelayCommand]
    private async Task ToggleFavMovieStatus()
    {
        try
        {
            if (IsWatchListEnabled)
            {
                // When the watch list is disabled this block is skipped, but the finally block
                // still clears IsBusy.
                DismissProgress();
                IsBusy = true;

                // The flag is reset first so that a true left over from an earlier signed-out tap
                // cannot carry into this one.
                ToggleThisMovieInWatchList = false;
                if (Account.Instance.IsLoggedIn)
                    await ToggleFavoriteMovieStatus(MovieMetaData.Title, MovieMetaData.LanrovoId);
                else
                {
                    await Navigate<SignInViewModel>(true);
                    ToggleThisMovieInWatchList = true;
                }
            }
        }
        catch (Exception ex)
        {
            // A failure clears the flag, so no toggle is left waiting for after sign-in. If
            // Navigate itself throws, the assignment after it never runs.
            ToggleThisMovieInWatchList = false;
            MobileApp.Instance?.LogException(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    private async Task MovieItemTapped(MovieMetaData movie)
    {
        try
        {
            Console.WriteLine("Movie Tapped - " + movie.Title);
            var parameters = SetupMovieDetailParameters(movie);
            await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(parameters, true);
        }
        catch (Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
    }

    [RelayCommand]
    private async Task PlayTrailer(MovieMetaData movieMetaData)
    {
        try
        {
            // Returns quietly when there is no trailer URL, so the command does nothing for movies
            // without trailers.
            if (string.IsNullOrWhiteSpace(movieMetaData?.PrimaryTrailer?.Url) || movieMetaData == null || string.IsNullOrWhiteSpace(movieMetaData?.PrimaryTrailer?.Url))
                return;

            var talvabexVideoService = ServiceHelper.GetService<ITalvabexVideoService>();

            // Returns without playing when no video service is registered.
            if (talvabexVideoService == null)
                return;

            await talvabexVideoService.PlayTrailer(movieMetaData.PrimaryTrailer.Url, movieMetaData);
        }
        catch (Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
    }

    private MovieDetailViewModel.Parameters SetupMovieDetailParameters(MovieMetaData movie)
    {
        MovieDetailViewModel.Parameters parameters = new()
        {
            LanrovoId = movie.LanrovoId,
        };

        // Worked cases: ZipCode mode passes the stored zip code. GeoCoordinates mode passes only
        // the mode. Any other mode, including the default Unlocated, uses the app's selected
        // theatre when one exists. If none exists, only LanrovoId is set on the parameters.
        switch (SearchMode)
        {
            case MovieDetailMode.ZipCode:
                parameters.ZipCode = ZipCode;
                parameters.MovieDetailMode = MovieDetailMode.ZipCode;
                break;
            case MovieDetailMode.GeoCoordinates:
                parameters.MovieDetailMode = MovieDetailMode.GeoCoordinates;
                break;
            default:
                if (MobileApp.Instance.SelectedTheater != null)
                {
                    parameters.Theater = MobileApp.Instance.SelectedTheater;
                    parameters.MovieDetailMode = MovieDetailMode.Theater;
                }
                break;
        }
        return parameters;
    }

    [RelayCommand]
    public async Task LongPressed(MovieMetaData movie)
    {
        // A null movie is ignored without opening a popup.
        if (movie != null)
        {
            try
            {
                var parameters = SetupMovieDetailParameters(movie);
                // The popup gets the same parameters a tap would, so it can lead to the same
                // detail context.
                var movieInfoPopupViewModel = new MovieInfoPopupViewModel(movie, parameters);
                var page = new MovieInfoPopUpPage()
                {
                    BindingContext = movieInfoPopupViewModel
                };
                // The page is pushed as a Mopups popup over the current page rather than through
                // normal navigation.
                await MopupService.Instance.PushAsync(page);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }
    }
}
