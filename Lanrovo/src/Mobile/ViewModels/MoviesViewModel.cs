/*
 * Loads movie categories and the movies of the selected category from the movies client, then
 * filters and sorts them into the item view models the screen shows. A location mode (the selected
 * theater's zip code, GPS coordinates, or none) decides which client call runs and which header,
 * chip and empty-state texts apply. Initialize subscribes to messenger messages and app and
 * account events that reload movies or re-toggle watch-list state, and Stop removes those
 * subscriptions. Filter chips combine one location chip with items chosen on the sort/filter page,
 * and chip or sort changes re-filter the last fetched list locally instead of calling the server
 * again.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Lanrovo.Mobile.Utilities;
using System.Linq;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MoviesViewModel : TalvabexViewModel, ITalvabexTabViewModel
    {
        #region Multi Binding Support
        /// <summary>
        /// Returns the filter icon resource for the app's selected theme: Dark gets one asset,
        /// while any other theme, or a null App.Current, gets the other.
        /// </summary>
        public string FilterIconSVGImageSource
        {
            get
            {
                if (App.Current?.SelectedTheme == AppTheme.Dark)
                {
                    return "resource://Lanrovo.Mobile.Forms.Images.ic_filter_1.svg?assembly=Lanrovo.Mobile";
                }
                else
                {
                    return "resource://Lanrovo.Mobile.Forms.Images.ic_filter_2.svg?assembly=Lanrovo.Mobile";
                }
            }
        }
        /// <summary>
        /// Same theme switch as the filter icon, applied to the close icon shown on filter chips.
        /// </summary>
        public string CloseIconSVGImageSource
        {
            get
            {
                if (App.Current?.SelectedTheme == AppTheme.Dark)
                {
                    return "resource://Lanrovo.Mobile.Forms.Images.filter_chip_close_1.svg?assembly=Lanrovo.Mobile";
                }
                else
                {
                    return "resource://Lanrovo.Mobile.Forms.Images.filter_chip_close_2.svg?assembly=Lanrovo.Mobile";
                }
            }
        }

        #endregion
        [ObservableProperty]
        List<MovieMetaData> _unfilteredMoviesForCategory = new();

        [ObservableProperty]
        MovieDetailMode _searchMode = MovieDetailMode.Unlocated;

        [ObservableProperty]
        string _selectedCategory = "Now Playing";

        [ObservableProperty]
        ObservableCollection<string> _categories = new ObservableCollection<string>();

        [ObservableProperty]
        ObservableCollection<MovieItemViewModel> _moviesForCategory = new ObservableCollection<MovieItemViewModel>();

        [ObservableProperty]
        string _zipCode;

        [ObservableProperty]
        LocateSearchTheatersViewModel _locateSearchViewModel;

        [ObservableProperty]
        FeaturedScrollerViewModel _featuredScrollerViewModel;

        [ObservableProperty]
        RecommendedMoviesViewModel _recommendedMoviesViewModel;

        [ObservableProperty]
        bool _loadError = false;

        /// <summary>
        /// The same instance is removed and re-added, so Remove by reference finds it. Its
        /// DisplayName is filled in each time zip mode is entered.
        /// </summary>
        Item _zipCodeFilterChip = new Item() { Value = "zipcode" };

        /// <summary>
        /// This location chip has a fixed label because coordinate mode has no zip code to show.
        /// </summary>
        Item _coordinatesFilterChip = new Item() { Value = "coordinates", DisplayName = "Near You" };

        [ObservableProperty]
        private bool _isLoggedIn;

        /// <summary>
        /// Holds the sort picked on the sort/filter page, stored by UpdateFilters.
        /// FilterAndSortMovieData keeps the server order for any value other than ReleaseDate or
        /// Alphabetical.
        /// </summary>
        SortType _movieSortType;

        [ObservableProperty]
        private DismissiblePushNotificationPromptViewModel _dismissiblePushNotificationPromptViewModel;

        [ObservableProperty]
        string _moviesHeaderText = "Browse Movies";

        [ObservableProperty]
        string _noMoviesForCategoryText;

        [ObservableProperty]
        bool _showNoMoviesForCategoryText;

        [ObservableProperty]
        int _autoScrollToIndex = 0;

        [ObservableProperty]
        private ObservableCollection<Item> _chips;

        [ObservableProperty]
        List<FilterCategory> _chipCategories;

        /// <summary>
        /// Holds the combined task of LoadData and CheckPushNotificationSettings started in
        /// Initialize. GoToTag awaits it so a tag is not looked up before the categories have
        /// loaded.
        /// </summary>
        private Task _taskInitializing;
        /// <summary>
        /// True only while Initialize is running its first load. Together with _taskInitializing,
        /// it tells GoToTag whether to wait.
        /// </summary>
        private bool _isLoadingData;
        private readonly IMoviesClient _moviesClient;

        /// <summary>
        /// Builds the child view models that share the same movies client, wires TryAgainCommand to
        /// a full reload, and passes each bound collection to MakeThreadSafe. Subscriptions are
        /// made later in Initialize, not here.
        /// </summary>
        public MoviesViewModel(IMoviesClient moviesClient) : base()
        {
            _moviesClient = moviesClient;
            Title = "Movies";
            InAppMessagePageName = "Movies";
            LocateSearchViewModel = new LocateSearchTheatersViewModel(20, LocateSearchTheaterMode.SearchOnly);
            FeaturedScrollerViewModel = new FeaturedScrollerViewModel(_moviesClient);
            RecommendedMoviesViewModel = new RecommendedMoviesViewModel();
            // Try again reruns the whole LoadData sequence, not just the step that failed.
            TryAgainCommand = SetupAsyncCommand(LoadData);
            ChipCategories = new List<FilterCategory>();
            Chips = new ObservableCollection<Item>();
            MakeThreadSafe(Chips);
            MakeThreadSafe(ChipCategories);
            MakeThreadSafe(Categories);
            MakeThreadSafe(MoviesForCategory);
            AutoTrackTealiumPageView = true;
        }

        /// <summary>
        /// Handles a watch-list message. A positive id sets only that movie's favorite state, true
        /// for Add and false for any other action. An id of zero or less resyncs every item from
        /// the account's watch list. For example, id 42 with Add marks only movie 42 as a favorite.
        /// The handler does nothing when no movies are shown or the watch list feature is off, and
        /// the finally block clears IsBusy on every exit, including the early returns.
        /// </summary>
        private void OnWatchListChanged(object r, WatchListChangeMessage watchListChangeMessage)
        {
            try
            {
                if (!MoviesForCategory.Any() || !MobileApp.Instance.Settings.WatchListActive)
                {
                    return;
                }
                IsBusy = true;
                if (watchListChangeMessage.LanrovoMoveId > 0)
                {
                    var movie = MoviesForCategory?.FirstOrDefault(m => m.LanrovoMovieId == watchListChangeMessage.LanrovoMoveId);
                    if (movie is null)
                        return;
                    movie.ToggleFavoriteMovieStatus = watchListChangeMessage.Action == WatchListChangeAction.Add;
                }
                else
                {
                    foreach (var movie in MoviesForCategory)
                    {
                        movie.ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(movie.LanrovoMovieId);
                    }
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance?.LogException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// This is an async void event handler with nothing awaiting it, so its errors are caught
        /// and logged here. It switches to zip mode using the zip code of the newly selected
        /// theater.
        /// </summary>
        private async void OnSelectedTheaterChanged(object? sender, SelectedTheaterChangedArgs e)
        {
            try
            {
                ZipCode = MobileApp.Instance.SelectedTheater.ZipCode;
                SearchMode = MovieDetailMode.ZipCode;
                await LoadMoviesByZipCode(ZipCode);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Runs when a LocationUpdatedMessage arrives, reloading movies around the current GPS fix
        /// and logging any error.
        /// </summary>
        protected async Task OnLocationUpdated(object sender)
        {
            try
            {
                await LoadMoviesByCoordinates();
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Runs when a ZipCodeUpdatedMessage arrives. A null or empty zip code is ignored, which
        /// leaves the current mode and movies as they were.
        /// </summary>
        protected async Task OnZipCodeUpdated(string zipCode)
        {
            try
            {
                if (!string.IsNullOrEmpty(zipCode))
                {
                    await LoadMoviesByZipCode(zipCode);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// Subscribes to messages and events, picks the starting location mode, and runs the first
        /// load. IsInitialized stays false until the finally block, which sets it even if loading
        /// throws.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                IsInitialized = false;
                await base.Initialize();
                // Marks the first load as running, so GoToTag waits for _taskInitializing before
                // looking up a category.
                _isLoadingData = true;
                // Registered here, as Stop drops them and this singleton is initialized again after a
                // restart; dropped first, so a second Initialize does not subscribe twice.
                WeakReferenceMessenger.Default.UnregisterAll(this);
                Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
                MobileApp.Instance.SelectedTheaterChanged -= OnSelectedTheaterChanged;
                WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
                WeakReferenceMessenger.Default.Register<ZipCodeUpdatedMessage>(this, async (receipient, zipCodeUpdatedMessage) =>
                {
                    await OnZipCodeUpdated(zipCodeUpdatedMessage.ZipCode);
                });
                WeakReferenceMessenger.Default.Register<LocationUpdatedMessage>(this, async (receipient, locationUpdateMessage) =>
                {
                    await OnLocationUpdated(locationUpdateMessage);
                });
                WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, OnWatchListChanged);
                MobileApp.Instance.SelectedTheaterChanged += OnSelectedTheaterChanged;

                // The mode must be set before LoadData, because GetMoviesForSelectdCategory
                // branches on it.
                SetInitialSearchMode();

                // LoadData and the push prompt setup run concurrently. LoadData also calls
                // CheckPushNotificationSettings near its end.
                _taskInitializing = Task.WhenAll(LoadData(), CheckPushNotificationSettings());

                await _taskInitializing;

                // These two subscriptions come after the first load, so they are not handled
                // during it. If the awaited task throws, both are skipped, while the finally block
                // still runs.
                WeakReferenceMessenger.Default.Register<RefreshMessage>(this, async (r, msg) =>
                {
                    if (msg.RefreshFlag == RefreshFlag.PushNotificationSettingChanged)
                    {
                        // Only the PushNotificationSettingChanged flag is acted on, by
                        // reinitializing the prompt. Any other refresh flag is ignored here.
                        await DismissiblePushNotificationPromptViewModel?.Initialize();
                    }
                });
                Account.Instance.LoginStateChanged += Instance_LoginStateChanged;
            }
            finally
            {
                IsInitialized = true;
                _isLoadingData = false;

                _taskInitializing?.Dispose();
            }
        }

        /// <summary>
        /// Picks the starting mode in priority order. A selected theater (zip mode with its zip
        /// code) wins over a GPS fix (coordinate mode), and Unlocated is used when neither is
        /// available.
        /// </summary>
        private void SetInitialSearchMode()
        {
            if (MobileApp.Instance.SelectedTheater != null)
            {
                ZipCode = MobileApp.Instance.SelectedTheater.ZipCode;
                SearchMode = MovieDetailMode.ZipCode;
            }
            else if (MobileApp.Instance.HasGpsLocation)
            {
                SearchMode = MovieDetailMode.GeoCoordinates;
            }
            else
            {
                SearchMode = MovieDetailMode.Unlocated;
            }
        }

        /// <summary>
        /// When the user is logged in and recommendations are enabled, fetches the recommended
        /// movies. On a pull-to-refresh it refreshes the customer's movie scroller first. If the
        /// recommended panel ends up hidden, or the user is not logged in or the feature is off,
        /// the featured scroller is initialized instead, so only one of the two is loaded.
        /// </summary>
        public async Task LoadRecommendedMoviesViewModel()
        {
            try
            {
                IsBusy = true;

                if (Account.Instance.IsLoggedIn && MobileApp.Instance.Settings.EnableRecommendedMovies)
                {
                    if (IsPullRefreshing)
                    {
                        await Account.Instance.GetCustomerMovieScroller();
                    }

                    await RecommendedMoviesViewModel.GetRecommendedMovies(TargetPage.Movies);

                    if (!RecommendedMoviesViewModel.ShowRecommendedMoviePanel)
                    {
                        await FeaturedScrollerViewModel.Initialize();
                        return;
                    }
                }
                else
                {
                    await FeaturedScrollerViewModel.Initialize();
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only OnResume is handled here, re-checking whether the push prompt card should show
        /// after returning to the app.
        /// </summary>
        protected void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
        {
            if (message.EventThatHappened == AppLifeCycleEvent.OnResume)
            {
                DismissiblePushNotificationPromptViewModel?.RefreshCardVisibility();
            }
        }

        #region ITalvabexViewModel

        /// <summary>
        /// Undoes the subscriptions made in Initialize and stops every child view model, so a later
        /// Initialize starts from a clean state.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            WeakReferenceMessenger.Default.UnregisterAll(this);
            FeaturedScrollerViewModel?.Stop();
            DismissiblePushNotificationPromptViewModel?.Stop();
            RecommendedMoviesViewModel?.Stop();
            Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
            MobileApp.Instance.SelectedTheaterChanged -= OnSelectedTheaterChanged;
            LocateSearchViewModel?.Stop();
        }

        /// <summary>
        /// Runs the full load in order: categories, watch list, movies for the first category,
        /// recommended or featured movies, the push prompt, and then login-dependent prompt state.
        /// SelectedCategory is reset to the first category each time, so a pull-to-refresh returns
        /// to it. Any exception goes to HandleException, which shows the try-again state.
        /// </summary>
        public async Task LoadData()
        {
            try
            {

                var loadTimeMoviesTabCustomTrace = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeMoviesTab);
                MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "MoviesViewModel.LoadData Start");

                IsBusy = true;
                ServiceCallException = null;
                LoadError = false;
                await GetMovieCategories();
                SelectedCategory = Categories.FirstOrDefault<string>();
                await CheckWatchListStatus();
                await GetMoviesForSelectdCategory();
                await LoadRecommendedMoviesViewModel();
                await CheckPushNotificationSettings();
                LoginChangeUpdate();
                
                IsInitialized = true;
                MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "MoviesViewModel.LoadData End");
                Performance.StopTrace(loadTimeMoviesTabCustomTrace);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the watch list only when the feature is on and the account's list is null or
        /// empty. A non-empty cached list is not fetched again, and errors are only logged, so a
        /// failure here does not stop LoadData.
        /// </summary>
        private async Task CheckWatchListStatus()
        {
            try
            {
                if (MobileApp.Instance != null && MobileApp.Instance.Settings != null && MobileApp.Instance.Settings.WatchListActive && (Account.Instance.MoviesWatchList == null || Account.Instance.MoviesWatchList.Count == 0))
                {
                    await Account.Instance.GetWatchList(false);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance?.LogException(e);
            }
        }

        /// <summary>
        /// The prompt view model is created once, but Initialize runs on every call.
        /// </summary>
        public async Task CheckPushNotificationSettings()
        {
            DismissiblePushNotificationPromptViewModel ??= new DismissiblePushNotificationPromptViewModel(ServiceHelper.GetService<IPushNotificationHelper>());
            await DismissiblePushNotificationPromptViewModel?.Initialize();
        }

        /// <summary>
        /// Sets the category and then reloads through the current SearchMode, so the location
        /// filter is kept. Errors show the try-again state.
        /// </summary>
        public async Task LoadMoviesForSelectedCategory(string category)
        {
            try
            {
                IsBusy = true;
                SelectedCategory = category;
                await GetMoviesForSelectdCategory();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// SearchMode and ZipCode are set before AddLocationFilter, which reads them to pick and
        /// label the chip. For example, zip "12345" gives the header "Movies Near 12345" and the
        /// chip label "Movies near 12345".
        /// </summary>
        public async Task LoadMoviesByZipCode(string zipCode)
        {
            try
            {
                ZipCode = zipCode;
                SearchMode = MovieDetailMode.ZipCode;
                MoviesHeaderText = $"Movies Near {zipCode}";
                AddLocationFilter();
                await GetMoviesByZipCodeAsync();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// Sets coordinate mode and its chip before the request. The request itself reads the
        /// current GPS fix, not a value passed in.
        /// </summary>
        public async Task LoadMoviesByCoordinates()
        {
            try
            {
                SearchMode = MovieDetailMode.GeoCoordinates;
                MoviesHeaderText = string.Format("Movies Near You");
                AddLocationFilter();
                await GetMoviesByCoordinatesAsync();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// Replaces Categories with the server list and selects the first entry. For example, ["Now
        /// Playing", "Coming Soon"] adds both and selects "Now Playing". A null or empty list
        /// leaves only the "Now Playing" fallback. This method has no try/catch of its own, so in
        /// LoadData any failure reaches HandleException.
        /// </summary>
        public async Task GetMovieCategories()
        {
            BaseResponse<List<string>> response = await _moviesClient.GetMovieCategoriesAsync();

            Categories.Clear();

            if (response.Data != null && response.Data.Count > 0)
            {
                foreach (var category in response.Data)
                {
                    Categories.Add(category);
                }
                SelectedCategory = Categories.FirstOrDefault<string>();
            }
            else
            {
                Categories.Add("Now Playing");
                SelectedCategory = Categories.FirstOrDefault<string>();
            }

            RaisePropertyChanged(nameof(Categories));
        }

        /// <summary>
        /// Sends the zip and coordinate modes through the public Load* methods, which also refresh
        /// the header and location chip. Any other mode, including Unlocated, uses the request that
        /// takes no location.
        /// </summary>
        private async Task GetMoviesForSelectdCategory()
        {
            try
            {
                switch (SearchMode)
                {
                    case MovieDetailMode.ZipCode:
                        await LoadMoviesByZipCode(ZipCode);
                        break;
                    case MovieDetailMode.GeoCoordinates:
                        await LoadMoviesByCoordinates();
                        break;
                    default:
                        await GetMoviesUnlocatedAsync();
                        break;
                }

                RaisePropertyChanged(nameof(MoviesForCategory));
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// When the response has no Data, the previous unfiltered list and items are left
        /// unchanged.
        /// </summary>
        private async Task GetMoviesByZipCodeAsync()
        {
            var response = await _moviesClient.GetMoviesByZipAndCategoryAsync(ZipCode, SelectedCategory);
            if (response.Data != null)
            {
                UnfilteredMoviesForCategory = response.Data.MovieMetaDataList;
                FilterAndSortMovieData(response.Data.MovieMetaDataList);
            }
        }

        /// <summary>
        /// When HasGpsLocation is false, -1 is sent for both latitude and longitude rather than
        /// skipping the call.
        /// </summary>
        private async Task GetMoviesByCoordinatesAsync()
        {
            BaseResponse<Movies> response = null;
            var latitude = MobileApp.Instance.HasGpsLocation ? MobileApp.Instance.Latitude.Value : -1;
            var longitude = MobileApp.Instance.HasGpsLocation ? MobileApp.Instance.Longitude.Value : -1;
            response = await _moviesClient.GetMoviesByGeoCoordinatesAndCategoryAsync(latitude, longitude, SelectedCategory);
            if (response.Data != null)
            {
                UnfilteredMoviesForCategory = response.Data.MovieMetaDataList;
                FilterAndSortMovieData(response.Data.MovieMetaDataList);
            }
        }

        /// <summary>
        /// Also resets the header and SearchMode to Unlocated. ChipTapped relies on this to leave a
        /// location mode after removing the location chip.
        /// </summary>
        private async Task GetMoviesUnlocatedAsync()
        {
            BaseResponse<Movies> response = null;

            response = await _moviesClient.GetMoviesByCategoryAsync(SelectedCategory);

            MoviesHeaderText = "Browse Movies";
            SearchMode = MovieDetailMode.Unlocated;

            if (response.Data != null)
            {
                UnfilteredMoviesForCategory = response.Data.MovieMetaDataList;
                FilterAndSortMovieData(response.Data.MovieMetaDataList);
            }
        }

        /// <summary>
        /// Opens the sort/filter page with the current chips, the current sort and UpdateFilters as
        /// the callback. It uses Navigate when already inside modal navigation, and NavigateModal
        /// otherwise.
        /// </summary>
        [RelayCommand]
        private async Task SortFilter()
        {
            try
            {
                var filterParameters = GetFilterParameters();

                if (InModalNavigation)
                {
                    await Navigate<SortFilterMoviesViewModel, SortFilterMoviesViewModel.Parameters>(filterParameters, true);
                }
                else
                {
                    await NavigateModal<SortFilterMoviesViewModel, SortFilterMoviesViewModel.Parameters>(filterParameters, true);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Skips the reload while another load has IsBusy set. IsPullRefreshing stays true during
        /// LoadData, which makes LoadRecommendedMoviesViewModel refresh the customer scroller, and
        /// is cleared on every exit.
        /// </summary>
        [RelayCommand]
        public async Task PullRefresh()
        {
            try
            {
                if (!IsBusy)
                {
                    await LoadData();
                }
            }
            finally
            {
                IsPullRefreshing = false;
            }
        }

        /// <summary>
        /// Records the Movies screen view and navigation click. Any exception is swallowed, so
        /// tracking cannot break the caller.
        /// </summary>
        public void TrackAnalytics()
        {
            try
            {
                Analytics.MeasureScreen(AnalyticsScreenNames.Movies);
                TrackNavigationClick(AnalyticsScreenNames.Movies, null, null);
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// This async void handler runs after a login or logout. It refreshes the prompt state and
        /// then each item's favorite state. When logged in, items are synced from the account's
        /// watch list, and any item flagged ToggleThisMovieInWatchList runs its toggle command.
        /// </summary>
        private async void Instance_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            try
            {
                IsBusy = true;

                LoginChangeUpdate();
                
                if (MoviesForCategory != null && MoviesForCategory.Count > 0 && MobileApp.Instance.Settings.WatchListActive)
                {
                    foreach (var movie in MoviesForCategory)
                    {
                        if (Account.Instance.IsLoggedIn)
                        {
                            movie.ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(movie.LanrovoMovieId);
                            if (movie.ToggleThisMovieInWatchList)
                            {
                                movie.ToggleFavMovieStatusCommand.Execute(null);
                            }
                        }
                        else
                        {
                            movie.ToggleFavoriteMovieStatus = false;//watchlist is false when not logged in by the definition of InWatchlist, but check server when logging back in
                        }
                    }
                }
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

        /// <summary>
        /// Errors from the prompt refresh are only logged, so a login change or LoadData goes on
        /// without it.
        /// </summary>
        private void LoginChangeUpdate()
        {
            try
            {
                DisplayEnablePushNotifications();
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Refreshes the card's visibility first, then derives IsLoggedIn from it. For example, a
        /// shown prompt with a logged-out user gives false, and a null prompt also gives false.
        /// </summary>
        private void DisplayEnablePushNotifications()
        {
            DismissiblePushNotificationPromptViewModel?.RefreshCardVisibility();
            if (DismissiblePushNotificationPromptViewModel?.ShowPrompt ?? false)
            {
                IsLoggedIn = DismissiblePushNotificationPromptViewModel.ShowPrompt && Account.Instance.IsLoggedIn;
            }
            else
            {
                IsLoggedIn = false;
            }
        }

        /// <summary>
        /// Queued onto the main thread. If the first load is still running, it waits for that load
        /// so Categories is filled. It then finds the tag ignoring case: with ["Now Playing",
        /// "Coming Soon"], "coming soon" gives index 1, scrolls there and loads "Coming Soon". An
        /// unknown tag gives -1 and changes nothing.
        /// </summary>
        public async void GoToTag(string tag)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    if (_isLoadingData && _taskInitializing is not null && !_taskInitializing.IsCompleted)
                    {
                        await _taskInitializing;
                    }

                    var index = Categories?.ToList().FindIndex(c => string.Equals(c, tag, StringComparison.OrdinalIgnoreCase));
                    if (index.HasValue && index > -1)
                    {
                        AutoScrollToIndex = index.Value;
                        await LoadMoviesForSelectedCategory(Categories[AutoScrollToIndex]);
                    }
                });
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// An AppVersionNotSupportedException replaces the main page with the new-version screen
        /// and skips the error state. Any other exception is logged and shows the "Error Loading
        /// Movies" try-again view.
        /// </summary>
        public void HandleException(Exception ex)
        {
            if (ex is AppVersionNotSupportedException)
            {
                SetMainPage<NewVersionViewModel>(false);
                return;
            }

            MobileApp.Instance.LogException(ex);
            TryAgainHeaderText = "Error Loading Movies";
            TryAgainHelpText = string.Empty;
            LoadError = true;
        }

        /// <summary>
        /// ToList gives the sort/filter page its own list of the chips, though it holds the same
        /// Item instances.
        /// </summary>
        private SortFilterMoviesViewModel.Parameters GetFilterParameters()
        {
            return new SortFilterMoviesViewModel.Parameters
            {
                ApplyFiltersCompletionHandler = UpdateFilters,
                Items = Chips?.ToList(),
                SelectedSortType = _movieSortType
            };
        }

        /// <summary>
        /// Removes the tapped chip. A location chip goes back to the unlocated request, which needs
        /// a server call. Any other chip is removed from every filter category, and the stored list
        /// is re-filtered locally. A null item does nothing.
        /// </summary>
        [RelayCommand]
        async Task ChipTapped(Item item)
        {
            try
            {
                IsBusy = true;
                if (item is not null)
                {
                    Chips?.Remove(item);
                    switch (item.Value)
                    {
                        case "zipcode":
                        case "coordinates":
                            await GetMoviesUnlocatedAsync();
                            break;
                        default:
                            ChipCategories?.ForEach(c =>
                            {
                                c.Items.Remove(item);
                            });
                            FilterAndSortMovieData(UnfilteredMoviesForCategory.ToList());
                            break;
                    };
                }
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

        /// <summary>
        /// Removes both location chips by reference and then adds the one for the current
        /// SearchMode. Unlocated leaves no location chip, and at most one is ever present.
        /// </summary>
        private void AddLocationFilter()
        {

            if (Chips == null)
            {
                Chips = new ObservableCollection<Item>();
                MakeThreadSafe(Chips);
            }

            Chips.Remove(_coordinatesFilterChip);
            Chips.Remove(_zipCodeFilterChip);

            switch (SearchMode)
            {
                case MovieDetailMode.ZipCode:
                    _zipCodeFilterChip.DisplayName = $"Movies near {ZipCode}";
                    Chips.Add(_zipCodeFilterChip);
                    break;
                case MovieDetailMode.GeoCoordinates:
                    Chips.Add(_coordinatesFilterChip);
                    break;
            }
        }

        /// <summary>
        /// Callback from the sort/filter page. It replaces ChipCategories with a copy of the
        /// returned categories (an empty list if null) and rebuilds Chips as the location chip for
        /// the current mode followed by every item, in category order. It stores the sort and
        /// re-filters the stored list without a server call.
        /// </summary>
        private void UpdateFilters(List<FilterCategory> filterCategories, SortType sortDirection)
        {
            try
            {
                ChipCategories?.Clear();
                if (filterCategories == null)
                {
                    filterCategories = new List<FilterCategory>();
                }

                ChipCategories = new List<FilterCategory>(filterCategories);

                List<Item> items = new List<Item>();
                ChipCategories.ForEach(category =>
                {
                    items.AddRange(category.Items);
                });

                Chips?.Clear();
                if (SearchMode == MovieDetailMode.GeoCoordinates)
                {
                    Chips?.Add(_coordinatesFilterChip);
                }
                if (SearchMode == MovieDetailMode.ZipCode)
                {
                    Chips?.Add(_zipCodeFilterChip);
                }
                Chips?.AddRange(items);
                _movieSortType = sortDirection;
                FilterAndSortMovieData(UnfilteredMoviesForCategory.ToList());
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Clears the empty state, then applies the rating, genre and format filters from
        /// ChipCategories in turn. ReleaseDate sorts newest first, Alphabetical sorts by Title
        /// ascending, and anything else keeps the server order. An empty result gets a
        /// mode-specific message, for example "No movies found near 12345 for selected filters.".
        /// Items are then rebuilt with the current SearchMode and ZipCode. Errors are only logged
        /// and do not set LoadError.
        /// </summary>
        private void FilterAndSortMovieData(List<MovieMetaData> moviesToFilter)
        {
            try
            {
                ShowNoMoviesForCategoryText = false;
                NoMoviesForCategoryText = "";

                moviesToFilter = moviesToFilter.FilterByMovieRatings(ChipCategories);
                moviesToFilter = moviesToFilter.FilterByMovieGenres(ChipCategories);
                moviesToFilter = moviesToFilter.FilterByMovieFormatTypes(ChipCategories);

                switch (_movieSortType)
                {
                    case SortType.ReleaseDate:
                        moviesToFilter = moviesToFilter.OrderByDescending(x => x.ReleaseDate).ToList();
                        break;
                    case SortType.Alphabetical:
                        moviesToFilter = moviesToFilter.OrderBy(x => x.Title).ToList();
                        break;
                }

                if (moviesToFilter == null || moviesToFilter.Count == 0)
                {
                    switch (SearchMode)
                    {
                        case MovieDetailMode.ZipCode:
                            ShowNoMoviesForCategoryText = true;
                            NoMoviesForCategoryText = $"No movies found near {ZipCode} for selected filters.";
                            break;
                        case MovieDetailMode.GeoCoordinates:
                            ShowNoMoviesForCategoryText = true;
                            NoMoviesForCategoryText = $"No movies found near you for selected filters.";
                            break;
                        default:
                            ShowNoMoviesForCategoryText = true;
                            NoMoviesForCategoryText = $"No movies found for selected filters.";
                            break;
                    }
                }

                MoviesForCategory.Clear();
                moviesToFilter.ForEach(m =>
                {
                    MoviesForCategory.Add(new MovieItemViewModel(m, SearchMode, ZipCode));
                });

                RaisePropertyChanged(nameof(MoviesForCategory));
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }
    }
}
