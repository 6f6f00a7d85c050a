/*
 * Receives a video URL and optional movie metadata in Prepare, and picks web view or media player
 * playback by whether the URL looks like YouTube. Initialize then loads the selected theatre's
 * showtimes for the movie, keeping those still ahead today. When none are left, it falls back to
 * the next date the movie plays there. Those results drive BtnText and the date handed to the
 * movie details page. Initialize relies on WebViewEnabled and MovieInfo having been set by
 * Prepare.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Plays a trailer: YouTube links in a web view, other videos in the media player. With the
/// movie's metadata it also shows the movie, its showtimes today at the selected theatre (or the
/// next date it plays there) and a button to the movie's details.
/// </summary>
public partial class PlayYouTubeVideoViewModel : TalvabexViewModel<PlayYouTubeVideoViewModel.Parameters>
{
    public class Parameters
    {
        public string VideoUrl { get; set; }
        public MovieMetaData MovieMetaData { get; set; }
    }

    private readonly IMovieClient _movieClient;

    [ObservableProperty] private string _videoUrl;
    [ObservableProperty] private MovieMetaData _movieInfo;
    [ObservableProperty] private bool _webViewEnabled;
    [ObservableProperty] private WebViewSource _webViewSource;
    [ObservableProperty] private string _source;
    [ObservableProperty] private BasicTheater _theater;
    /// <summary>
    /// Starts as an empty list so that Showtimes.Count can be read before any load.
    /// </summary>
    [ObservableProperty] private List<ShowtimeByTrailer> _showtimes = new();
    [ObservableProperty] private bool _showTheatre;
    [ObservableProperty] private bool _showAdvanceTickets;
    [ObservableProperty] private string _futureShowtimesTitle;
    [ObservableProperty] private string _futureShowtimesDescription;
    [ObservableProperty] private bool _isInWatchList;

    public bool HasMovieMetadata => MovieInfo != null;
    /// <summary>
    /// RunTime is split into hours and minutes, so 135 gives "2 hr 15 min". Zero or missing
    /// metadata gives an empty string.
    /// </summary>
    public string MovieRuntime => MovieInfo?.RunTime > 0 ? $"{MovieInfo.RunTime / 60} hr {MovieInfo.RunTime % 60} min" : string.Empty;
    /// <summary>
    /// Has no change notification of its own; LoadShowtimes raises it by name once ShowTheatre is
    /// settled.
    /// </summary>
    public string BtnText => ShowTheatre ? "Get Tickets" : "Movie Details";

    public PlayYouTubeVideoViewModel(IMovieClient movieClient)
    {
        _movieClient = movieClient;
        Title = "Trailer";
        AutoTrackTealiumPageView = true;
    }

    public override void Prepare(Parameters parameter)
    {
        // A null Parameters leaves both the URL and the metadata null; the rest of the page then
        // plays nothing through the media player and hides the movie sections.
        VideoUrl = parameter?.VideoUrl;
        MovieInfo = parameter?.MovieMetaData;
        Title = MovieInfo?.Title ?? "Trailer";
        // Only YouTube links use the web view. Any other URL, including an empty one, goes to the
        // media player through Source.
        WebViewEnabled = IsYoutube(VideoUrl);
        if (WebViewEnabled)
        {
            WebViewSource = new UrlWebViewSource { Url = VideoUrl };
        }
        else
        {
            Source = VideoUrl;
        }
        // Without metadata, the trailer counts as not in the watch list.
        IsInWatchList = MovieInfo != null && Account.Instance.IsMovieInWatchList(MovieInfo.LanrovoId);
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        // The media player clears the busy flag once the video has opened.
        IsBusy = !WebViewEnabled;
        await LoadShowtimes();
        // Reached even when the showtime call fails, because LoadShowtimes catches its own errors.
        IsInitialized = true;
    }

    private async Task LoadShowtimes()
    {
        // Read fresh on each load. With no selected theatre it stays null, and both showtime
        // sections stay hidden.
        Theater = MobileApp.Instance.SelectedTheater;
        if (MovieInfo == null || Theater == null)
        {
            return;
        }

        try
        {
            var response = await _movieClient.TrailerShowtimes(MovieInfo.LanrovoId, Theater.Id, DateTime.Today);
            // Showtimes at or before the current time are dropped. A missing payload gives an
            // empty list rather than null.
            Showtimes = response.Data?.Showtimes?.Where(s => s.ShowTime > DateTime.Now).ToList() ?? new();
            ShowTheatre = Showtimes.Count > 0;
            var next = response.Data?.NextAvailableShowDate;
            // The advance-tickets prompt appears only when nothing is left today and the service
            // names a later date. The date is written as weekday, month name and day.
            ShowAdvanceTickets = !ShowTheatre && next.HasValue;
            if (ShowAdvanceTickets)
            {
                FutureShowtimesTitle = "Get Tickets in Advance";
                FutureShowtimesDescription = $"{MovieInfo.Title} plays at {Theater.Name} from {next.Value:dddd, MMMM d}.";
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, so the trailer still plays without the showtime sections.
            MobileApp.Instance.LogException(ex);
        }
        finally
        {
            // Raised in finally so the button text updates after both success and failure.
            OnPropertyChanged(nameof(BtnText));
        }
    }

    [RelayCommand]
    private async Task NavigateToMovieDetails()
    {
        if (MovieInfo == null)
        {
            return;
        }

        // When advance tickets are shown, the details page opens on tomorrow; otherwise it opens
        // on today.
        await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters
        {
            LanrovoId = MovieInfo.LanrovoId,
            Theater = Theater,
            SelectedDate = ShowAdvanceTickets ? DateTime.Today.AddDays(1) : DateTime.Today,
            MovieDetailMode = MovieDetailMode.Theater
        }, true);
    }

    [RelayCommand]
    private async Task WatchList()
    {
        if (MovieInfo == null)
        {
            return;
        }

        // A signed-out customer is sent to sign-in and the command ends there without toggling.
        if (!Account.Instance.IsLoggedIn)
        {
            await Navigate<SignInViewModel>(true);
            return;
        }

        await ToggleFavoriteMovieStatus(MovieInfo.Title, MovieInfo.LanrovoId);
        // Re-read from the account after the toggle rather than flipped locally, so the flag
        // matches the account's list.
        IsInWatchList = Account.Instance.IsMovieInWatchList(MovieInfo.LanrovoId);
    }

    /// <summary>
    /// A case-insensitive substring test: any URL containing "youtube" or "youtu.be" anywhere
    /// counts.
    /// </summary>
    private static bool IsYoutube(string url) =>
        !string.IsNullOrEmpty(url) && (url.Contains("youtube", StringComparison.OrdinalIgnoreCase) || url.Contains("youtu.be", StringComparison.OrdinalIgnoreCase));
}
