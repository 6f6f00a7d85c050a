/*
 * Shows a movie's details and its showtimes. Prepare settles how showtimes are searched: by a
 * theatre, a ZIP code, device coordinates, or not at all. Initialize then fetches the movie and
 * loads its info block, bulletin, promos and date selector in that order, followed by the
 * showtimes of the selected date, and finally plays a trailer requested by a link. Picking a date,
 * an advanced-showtimes message or a new location from the search section reloads the rows held in
 * ListData. Stop detaches its handlers and stops the child view models.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A movie's details with its showtimes near a theatre, a ZIP code or the device location, one
/// show date at a time.
/// </summary>
public partial class MovieDetailViewModel : TalvabexViewModel<MovieDetailViewModel.Parameters>
{
    public class Parameters
    {
        /// <summary>
        /// A value of -1 means no movie or no trailer was given; PlayRequestedTrailer plays only
        /// for a positive trailer id.
        /// </summary>
        public int LanrovoId { get; set; } = -1;
        public BasicTheater Theater { get; set; }
        public DateTime SelectedDate { get; set; } = DateTime.Today;
        public MovieDetailMode MovieDetailMode { get; set; } = MovieDetailMode.Theater;
        public string ZipCode { get; set; } = string.Empty;
        public int TrailerId { get; set; } = -1;
    }

    private readonly IMovieClient _movieClient;
    /// <summary>
    /// A reusable buffer of list rows; it is cleared and refilled before each ReplaceRange into
    /// ListData.
    /// </summary>
    private readonly List<object> _listViewModels = new();
    private BasicTheater _theater;
    private int _trailerId = -1;

    public int SelectedMovieID { get; private set; }
    public DateTime SelectedDate { get; private set; }
    public MovieDetailMode MovieDetailsMode { get; private set; }
    public string ZipCode { get; private set; }
    public Movie Movie { get; private set; }

    /// <summary>
    /// Set when a signed-out user was sent to sign in from the watch-list button; the page runs
    /// the command again when it reappears.
    /// </summary>
    public bool RetryWatchList { get; private set; }

    public MovieDetailInfoViewModel MovieDetailInfoVM { get; private set; }
    public PromosViewModel PromosViewVM { get; private set; }
    public ShowDateSelectorViewModel ShowDateSelectorVM { get; private set; }
    public LocateSearchTheatersViewModel SearchTheaterVM { get; }

    [ObservableProperty] private bool _isInWatchList;
    [ObservableProperty] private bool _showMovieDetails;
    [ObservableProperty] private bool _showBulletin;
    [ObservableProperty] private bool _isPromo;
    [ObservableProperty] private bool _showDateSelector;
    [ObservableProperty] private string _showtimesHeaderText;
    [ObservableProperty] private BulletinViewModel _movieBulletinVM;

    public MovieDetailViewModel(IMovieClient movieClient)
    {
        _movieClient = movieClient;
        Title = "Movie";
        InAppMessagePageName = "MovieDetail";
        ListData = new ListViewModel();
        // The search section runs in search-only mode; its LocationUpdated event switches this
        // page's location and is detached in Stop.
        SearchTheaterVM = new LocateSearchTheatersViewModel(20, LocateSearchTheaterMode.SearchOnly);
        SearchTheaterVM.LocationUpdated += OnSearchLocationUpdated;
        // Try again reruns the whole Initialize, which fetches the movie again.
        TryAgainCommand = SetupAsyncCommand(Initialize, false, false);
        // Registered in the constructor and removed by UnregisterAll in Stop; the message only
        // sets the selector's date and is ignored while there is no selector.
        WeakReferenceMessenger.Default.Register<AdvancedShowtimesChangedMessage>(this, (r, m) => SelectShowDate(m.AdvancedShowtimeDate));
        AutoTrackTealiumPageView = true;
    }

    public override void Prepare(Parameters parameter)
    {
        if (parameter is null)
        {
            return;
        }

        _theater = parameter.Theater;
        SelectedMovieID = parameter.LanrovoId;
        // Past dates are clamped to today and the time of day is dropped, so a link for yesterday
        // opens today's showtimes.
        SelectedDate = parameter.SelectedDate.Date < DateTime.Today ? DateTime.Today : parameter.SelectedDate.Date;
        MovieDetailsMode = parameter.MovieDetailMode;
        // A ZIP code is kept only in ZIP mode, so a leftover value cannot steer a theatre or
        // location search.
        ZipCode = parameter.MovieDetailMode == MovieDetailMode.ZipCode ? parameter.ZipCode : null;
        _trailerId = parameter.TrailerId;

        // With no theatre, the last searched ZIP code wins, then the device location; with
        // neither the page asks for a location.
        if (MovieDetailsMode == MovieDetailMode.Theater && _theater is null)
        {
            if (!string.IsNullOrWhiteSpace(MobileApp.Instance.LastSearchedZipCode))
            {
                MovieDetailsMode = MovieDetailMode.ZipCode;
                ZipCode = MobileApp.Instance.LastSearchedZipCode;
            }
            else if (MobileApp.Instance.HasLocation || MobileApp.Instance.HasGpsLocation)
            {
                MovieDetailsMode = MovieDetailMode.GeoCoordinates;
            }
            else
            {
                MovieDetailsMode = MovieDetailMode.Unlocated;
            }
        }

        // A ZIP mode without a ZIP falls back to the theatre's ZIP, then to the last searched one;
        // with neither, the page becomes unlocated.
        if (MovieDetailsMode == MovieDetailMode.ZipCode && string.IsNullOrWhiteSpace(ZipCode))
        {
            ZipCode = _theater?.ZipCode ?? MobileApp.Instance.LastSearchedZipCode;
            if (string.IsNullOrWhiteSpace(ZipCode))
            {
                MovieDetailsMode = MovieDetailMode.Unlocated;
            }
        }

        // The watch-list state is read from the account before any network call.
        IsInWatchList = Account.Instance.IsMovieInWatchList(SelectedMovieID);
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        try
        {
            IsBusy = true;
            ShowTryAgain = false;
            // Reset so that a retry after a failure starts from the unloaded state.
            IsInitialized = false;

            var response = await _movieClient.MovieAsync(SelectedMovieID);
            // A missing movie is thrown as an error, so the catch below shows the try-again state.
            Movie = response.Data ?? throw new InvalidOperationException("The movie was not found.");
            Title = string.IsNullOrWhiteSpace(Movie.ShortTitle) ? Movie.Title : Movie.ShortTitle;

            MovieDetailInfoVM = new MovieDetailInfoViewModel(Movie);
            // These custom property names tell the page that a child view model now exists.
            RaisePropertyChanged("MovieDetailInfoViewModel_Loaded");
            ShowMovieDetails = true;

            // The bulletin, promos and showtimes load one after another; the showtimes step reads
            // Movie, so it must follow the movie fetch.
            await LoadBulletin();
            await LoadPromos();
            await LoadShowDatesAndShowtimes();

            IsInitialized = true;
            // Runs only after a full load; a failure anywhere above skips the trailer and shows
            // the try-again state.
            PlayRequestedTrailer();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            TryAgainHeaderText = "Error Loading Movie";
            ShowTryAgain = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    public override void Stop()
    {
        base.Stop();
        // Stop removes the messenger registration and the location handler, then stops the search
        // section and every child view model that was created.
        WeakReferenceMessenger.Default.UnregisterAll(this);
        SearchTheaterVM.LocationUpdated -= OnSearchLocationUpdated;
        SearchTheaterVM.Stop();
        if (ShowDateSelectorVM != null)
        {
            ShowDateSelectorVM.ShowDateSelected -= OnShowDateSelected;
            ShowDateSelectorVM.Stop();
        }
        PromosViewVM?.Stop();
        MovieBulletinVM?.Stop();
        MovieDetailInfoVM?.Stop();
    }

    private async Task LoadBulletin()
    {
        try
        {
            var response = await _movieClient.GetMovieBulletin(SelectedMovieID);
            if (response.Data != null)
            {
                MovieBulletinVM = new BulletinViewModel(null) { TalvabexBulletin = response.Data };
            }
            // Shown only when a bulletin has loaded and that bulletin itself says it should show.
            ShowBulletin = MovieBulletinVM?.ShowBulletin == true;
        }
        catch (Exception ex)
        {
            // The bulletin is optional; the page shows without it.
            MobileApp.Instance.LogException(ex);
            ShowBulletin = false;
        }
    }

    private async Task LoadPromos()
    {
        PromosViewVM = new PromosViewModel(PromosViewModel.Mode.Movie, _theater?.Id ?? -1, SelectedMovieID);
        await PromosViewVM.LoadData();
        // The promo section appears only when the promos view model reports content.
        IsPromo = PromosViewVM.ShowContent;
        RaisePropertyChanged("PromosViewModel_Loaded");
    }

    /// <summary>
    /// Builds the date selector for the current mode, loads its dates and then the showtimes of
    /// the selected date (or of the first date that has showtimes).
    /// </summary>
    private async Task LoadShowDatesAndShowtimes()
    {
        // Any earlier selector is detached and stopped first, because a location change rebuilds
        // it.
        if (ShowDateSelectorVM != null)
        {
            ShowDateSelectorVM.ShowDateSelected -= OnShowDateSelected;
            ShowDateSelectorVM.Stop();
            ShowDateSelectorVM = null;
        }

        // With no location, the list holds only the search section, so that a location can be
        // chosen there.
        if (MovieDetailsMode == MovieDetailMode.Unlocated)
        {
            ShowDateSelector = false;
            ShowtimesHeaderText = "Showtimes";
            await SearchTheaterVM.Initialize();
            _listViewModels.Clear();
            _listViewModels.Add(SearchTheaterVM);
            ListData.ListItems.ReplaceRange(_listViewModels);
            return;
        }

        // The selector is built from the current theatre, movie, date and VR flag, then loaded by
        // ZIP, by coordinates or by theatre to match the mode.
        var selector = new ShowDateSelectorViewModel(ShowDateSelectorViewModel.Mode.Movie, _theater, SelectedMovieID, SelectedDate, Movie.FlagVirtualReality);
        switch (MovieDetailsMode)
        {
            case MovieDetailMode.ZipCode:
                await selector.LoadDataByMovieAndZip(ZipCode);
                break;
            case MovieDetailMode.GeoCoordinates:
                await selector.LoadDataByMovieAndGeoCoordinates();
                break;
            default:
                await selector.LoadData();
                break;
        }

        ShowDateSelectorVM = selector;
        ShowtimesHeaderText = selector.Title;
        // A null date list counts the same as an empty one.
        ShowDateSelector = selector.ShowDates?.Count > 0;
        RaisePropertyChanged("ShowDateSelectorViewModel_Loaded");

        // With no show dates at all, a single no-showtimes row replaces the list and no date
        // handler is attached.
        if (!ShowDateSelector)
        {
            _listViewModels.Clear();
            _listViewModels.Add(new NoShowtimesItemViewModel { MovieTitle = Movie.Title });
            ListData.ListItems.ReplaceRange(_listViewModels);
            return;
        }

        // The date handler is attached only after the initial showtimes are already in the list.
        await LoadShowtimes(SelectedDate);
        selector.ShowDateSelected += OnShowDateSelected;
    }

    /// <summary>
    /// This is an async void event handler that nothing awaits, so errors are caught here and shown
    /// as an alert.
    /// </summary>
    private async void OnShowDateSelected(object sender, DateTime showDate)
    {
        try
        {
            ShowProgress("Loading ...");
            await LoadShowtimes(showDate.Date);
        }
        catch (Exception ex)
        {
            HandleException(ex, "Error Loading Showtimes", handleExceptionType: HandleExceptionType.ShowAlert);
        }
        finally
        {
            DismissProgress();
        }
    }

    private void SelectShowDate(DateTime showDate)
    {
        if (ShowDateSelectorVM != null)
        {
            ShowDateSelectorVM.SelectedDate = showDate;
        }
    }

    /// <summary>
    /// One theatre header per theatre followed by its showtimes by print type. An empty day says
    /// so and, when later dates exist, names the first of them.
    /// </summary>
    private async Task LoadShowtimes(DateTime showDate)
    {
        // The chosen date becomes the page's date, so a later location change reloads the same
        // day.
        SelectedDate = showDate;
        var theaters = await GetShowtimes(showDate) ?? new List<MovieShowTimes>();

        _listViewModels.Clear();
        if (Movie.FlagPreSale)
        {
            _listViewModels.Add(new MoviePreSaleMessageViewModel(Movie));
        }

        // Theatres with no theatre data or no showtimes are dropped.
        var withShowtimes = theaters.Where(t => t.Theater != null && t.Showtimes?.Count > 0).ToList();
        if (withShowtimes.Count == 0)
        {
            // Finds the earliest selector date after this day; for example, with dates on days 5,
            // 6 and 9 and day 6 shown, day 9 is named. FirstOrDefault gives the default date when
            // none is later, and the chain gives null without a selector, so both cases fall
            // through to the no-showtimes row.
            var nextDate = ShowDateSelectorVM?.ShowDates?.Where(d => d.Date > showDate.Date).OrderBy(d => d).FirstOrDefault();
            if (nextDate.HasValue && nextDate.Value != default)
            {
                _listViewModels.Add(new AdvanceSaleMessageViewModel(nextDate.Value, Movie.Title));
            }
            else
            {
                // The no-showtimes row gets the search ZIP, or the theatre's ZIP when there is
                // none.
                _listViewModels.Add(AdvanceSaleMessageViewModel.CreateNoShowtimes(showDate, Movie.Title, MovieDetailsMode, ZipCode ?? _theater?.ZipCode));
            }
        }

        foreach (var theaterShowtimes in withShowtimes)
        {
            _listViewModels.Add(new ShowtimeTheaterInfoViewModel(theaterShowtimes.Theater));
            foreach (var printType in theaterShowtimes.Showtimes)
            {
                _listViewModels.Add(new ShowtimesByPrintTypeViewModel(theaterShowtimes.Theater, printType, Movie, theaterShowtimes.PassRestricted));
            }
            // A separator goes between theatres but not after the last one; the comparison is by
            // reference.
            if (theaterShowtimes != withShowtimes.Last())
            {
                _listViewModels.Add(new ListSeperatorViewModel());
            }
        }

        ListData.ListItems.ReplaceRange(_listViewModels);
    }

    private async Task<List<MovieShowTimes>> GetShowtimes(DateTime showDate)
    {
        switch (MovieDetailsMode)
        {
            case MovieDetailMode.ZipCode:
                return (await _movieClient.NearByShowTimesByZip(SelectedMovieID, showDate, ZipCode)).Data;
            case MovieDetailMode.GeoCoordinates:
                // The stored location is preferred over GPS coordinates, and both are narrowed to
                // float for the request.
                var latitude = MobileApp.Instance.HasLocation ? MobileApp.Instance.Latitude.Value : MobileApp.Instance.GpsLatitude.Value;
                var longitude = MobileApp.Instance.HasLocation ? MobileApp.Instance.Longitude.Value : MobileApp.Instance.GpsLongitude.Value;
                return (await _movieClient.NearByShowTimesByGeoCoordinates(SelectedMovieID, showDate, (float)latitude, (float)longitude)).Data;
            default:
                // Theatre mode searches around _theater's id; Prepare moves a Theater mode with no
                // theatre to another mode.
                return (await _movieClient.NearByTheatersMovieShowtimes(SelectedMovieID, showDate, _theater.Id, true)).Data;
        }
    }

    /// <summary>
    /// A location chosen in the search section switches the page to it and reloads the dates and
    /// showtimes.
    /// </summary>
    private async void OnSearchLocationUpdated(object sender, LocationUpdatedEventArgs e)
    {
        try
        {
            IsBusy = true;
            // Clearing the theatre makes the new location the only search source.
            _theater = null;
            MovieDetailsMode = e.DetailsMode;
            ZipCode = e.DetailsMode == MovieDetailMode.ZipCode ? e.ZipCode : null;
            await LoadShowDatesAndShowtimes();
        }
        catch (Exception ex)
        {
            HandleException(ex, "Error Loading Showtimes", handleExceptionType: HandleExceptionType.ShowAlert);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// A link that names a trailer plays the movie's trailer once the movie has loaded (trailers
    /// carry no id of their own, so the primary one is played).
    /// </summary>
    private void PlayRequestedTrailer()
    {
        // The id only signals that a trailer was requested; it is cleared so a later reload does
        // not play the trailer again.
        var trailer = _trailerId > 0 ? Movie.PrimaryTrailer ?? Movie.Trailers?.FirstOrDefault() : null;
        _trailerId = -1;
        if (!string.IsNullOrWhiteSpace(trailer?.Url))
        {
            ServiceHelper.GetService<ITalvabexVideoService>()?.PlayTrailer(trailer.Url, Movie.ToMovieMetaData());
        }
    }

    [RelayCommand]
    private async Task WatchList()
    {
        try
        {
            if (!Account.Instance.IsLoggedIn)
            {
                // Coming back from sign-in still signed out ends the retry.
                if (RetryWatchList)
                {
                    RetryWatchList = false;
                    return;
                }
                RetryWatchList = true;
                await Navigate<SignInViewModel>(true);
                return;
            }

            RetryWatchList = false;
            await ToggleFavoriteMovieStatus(Movie?.Title, SelectedMovieID);
            // The state is reread from the account after the toggle instead of being flipped
            // locally.
            IsInWatchList = Account.Instance.IsMovieInWatchList(SelectedMovieID);
        }
        catch (Exception ex)
        {
            // Errors from the sign-in navigation or from the toggle are reported under the Watch
            // List heading.
            HandleException(ex, "Watch List");
        }
    }
}
