/*
 * Builds the theater home screen. Initialize, a change of the selected theater, a retry or a
 * pull-to-refresh all fetch the selected theater and then recreate the child view models: featured
 * movies, info, bulletins, amenities, promos, the date selector and showtimes. The loaded
 * showtimes are then flattened into one list of row view models shown through ListData. The
 * selected theater and the selected date are shared through MobileApp.Instance, and each load
 * updates both of them. Sort-order messages switch between two list layouts and rebuild the list
 * from showtimes already loaded, and LoadMore appends rows from _startingPoint in batches bounded
 * by movie rows. Stop unregisters messages and stops the children, and Initialize registers the
 * messages again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Iterable;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using FFImageLoading;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;


namespace Lanrovo.Mobile.ViewModels
{
    public partial class TheaterHomeViewModel : TalvabexViewModel, ITalvabexTabViewModel
    {
        /// <summary>
        /// Used once per online load, to fetch the full record of the currently selected theater by
        /// its id.
        /// </summary>
        private ITheaterClient _theaterClient;
        [ObservableProperty] private FeaturedMoviesViewModel _featuredMovies;
        [ObservableProperty] private TheaterAmenitiesViewModel _theaterAmenities;
        [ObservableProperty] private PromosViewModel _promos;
        [ObservableProperty] private ShowDateSelectorViewModel _showDateSelector;
        [ObservableProperty] private TheaterInfoViewModel _theaterInfo;
        [ObservableProperty] private TheaterShowtimesViewModel _theaterShowtimes;
        [ObservableProperty] private OfflineViewModel _offlineViewModel;
        [ObservableProperty] private TheaterBulletinsViewModel _theaterBulletinsVM;
        [ObservableProperty] private BulletinViewModel _topBulletinViewModel;
        [ObservableProperty] private bool _showTheaterBulletin;
        /// <summary>
        /// True only while a load started by a theater change is running; the handler clears it
        /// once LoadData returns.
        /// </summary>
        [ObservableProperty] private bool _theaterChanged;

	    /// <summary>
	    /// Index into _listViewModels of the next row not yet pushed to ListData; each rebuild sets
	    /// it to the full row count, and GetRemainingBatched advances it by each batch it adds.
	    /// </summary>
	    private int _startingPoint = 0;
        /// <summary>
        /// Set by Initialize and by theater changes, and cleared in the finally block of
        /// LoadDataHelper, so it stays true for the whole first or theater-change load.
        /// </summary>
        [ObservableProperty] private bool _isInitializeOrTheaterChange;

        /// <summary>
        /// The constructor overwrites this initial value with ShowtimesByMovie, so the list groups
        /// showtimes by movie until a ShowtimesSortOrderMessage arrives.
        /// </summary>
        private ShowtimesMode _currentShowtimesMode = ShowtimesMode.MoviesByShowtime;

        /// <summary>
        /// ShowtimesByMovie builds a movie row followed by its detail rows; MoviesByShowtime copies
        /// TheaterShowtimes.MoviesByShowtimeViewModels unchanged.
        /// </summary>
        public enum ShowtimesMode
        {
            ShowtimesByMovie,
            MoviesByShowtime
        }

        /// <summary>
        /// A reused buffer that each rebuild clears and refills before copying it into
        /// ListData.ListItems; LoadMore also reads from it.
        /// </summary>
        private List<object> _listViewModels = new();

        public TheaterHomeViewModel(ITheaterClient theaterClient)
        {
            this._theaterClient = theaterClient;

            Title = "Theatre";
            InAppMessagePageName = "Theatre";
            ListData = new ListViewModel();
            _currentShowtimesMode = ShowtimesMode.ShowtimesByMovie;



            // Subscribed once, here in the constructor, unlike the messenger registrations, which
            // Initialize renews.
            MobileApp.Instance.SelectedTheaterChanged += OnSelectedTheaterChange;

            // The retry runs ReloadData, which calls LoadDataHelper(false), so it only recreates
            // children that are missing or showing try-again; the same command is passed to the
            // children so their retry buttons reload through this view model.
            TryAgainCommand = SetupAsyncCommand(ReloadData, isBusy: false, showProgress: false);

            ShowTheaterBulletin = false;
        }

        public bool IsOnline => MobileApp.Instance.Mode == MobileAppMode.Online;

        void OnSelectedTheaterChange(object? sender, SelectedTheaterChangedArgs eventArgs)
        {
            // The load sets many bound properties, so it is queued on the main thread. LoadData
            // catches every exception, so TheaterChanged is always reset afterwards.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                IsInitializeOrTheaterChange = true;
                TheaterChanged = true;
                await LoadData();
                TheaterChanged = false;
            });
        }

        [RelayCommand]
        public async Task PullRefresh()
        {
            // When offline or busy, the pull goes to the offline view's retry instead; if
            // OfflineViewModel is null, as it is when online but busy, nothing runs.
            if (IsOnline && !IsBusy)
            {
                await LoadData();
            }
            else
            {
                OfflineViewModel?.TryAgainCommand.Execute(null);
            }

            // Cleared on every path so the refresh indicator stops even when no load ran.
            IsPullRefreshing = false;
        }

        private void OnShowtimesSortOrder(object r, ShowtimesSortOrderMessage msg)
        {
            // Messages are ignored before the first successful load and during a load, when
            // TheaterShowtimes and ShowDateSelector may be missing or being replaced.
            if (IsInitialized && !IsBusy)
            {
                _currentShowtimesMode = ShowtimesMode.MoviesByShowtime;
                Analytics.MeasureEvent(AnalyticsEventIds.MoviesByShowtimeSelected);
                // Rebuilds the rows from showtimes already loaded, for the shared selected date,
                // without fetching anything.
                CreateMoviesShowtimesList(MobileApp.Instance.SelectedDate);
            }
        }

        private void OnMovieSortOrder(object r, MovieSortOrderMessage msg)
        {
            if (IsInitialized && !IsBusy)
            {
                _currentShowtimesMode = ShowtimesMode.ShowtimesByMovie;
                CreateMoviesShowtimesList(MobileApp.Instance.SelectedDate);
            }
        }

        public override async Task Initialize()
        {
            IsInitializeOrTheaterChange = true;
            // The base initialization runs before the messages are registered and before the first
            // load.
            await base.Initialize();
            // Registered here, as Stop drops them and this singleton is initialized again after a restart.
            WeakReferenceMessenger.Default.UnregisterAll(this);
            WeakReferenceMessenger.Default.Register<MovieSortOrderMessage>(this, OnMovieSortOrder);
            WeakReferenceMessenger.Default.Register<ShowtimesSortOrderMessage>(this, OnShowtimesSortOrder);
            
            await LoadData();
        }

        /// <summary>
        /// Always a full reload, timed by a performance trace. The Tealium page event is sent only
        /// when TheaterInfo holds a theater, so an offline pass with no earlier data sends nothing.
        /// </summary>
        private async Task LoadData()
        {
            var t = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeTheaterHome);
            try
            {
                if (MobileApp.Instance is not null)
                {
                    MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "TheaterHomeViewModel.LoadData Start");
                    await LoadDataHelper(true);
                    MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "TheaterHomeViewModel.LoadData End");
                }

                Performance.StopTrace(t);

                if (TheaterInfo?.Theater != null)
                {
                    var extraData = new Dictionary<string, object>();
                    extraData.SafeAdd("theatre_id", TheaterInfo.Theater.Id);
                    extraData.SafeAdd("theatre_name", TheaterInfo.Theater.Name);
                    TrackTealiumPageEvents(extraData);
                }
            }
            catch (Exception e)
            {
               MobileApp.Instance?.LogException(e);
            }
        }

        /// <summary>
        /// Partial reload: used by TryAgainCommand.
        /// </summary>
        private async Task ReloadData()
        {
            await LoadDataHelper(false);
        }

        /// <summary>
        /// With shouldLoadAll true, every child is recreated. With false, featured movies,
        /// amenities and showtimes are recreated only when null or showing try-again, and info,
        /// promos and the date selector only when null. Bulletins are recreated on every online
        /// pass. When offline, only OfflineViewModel is set and the existing children stay.
        /// </summary>
        public async Task LoadDataHelper(bool shouldLoadAll)
        {
            if (IsOnline)
            {
                try
                {
                    var s = new Stopwatch();
                    s.Start();


                    // Online again: a pull (raised by IsPullRefreshing below) must not restart the app.
                    OfflineViewModel = null;
                    ShowTheaterBulletin = false;
                    ShowTryAgain = false;
                    IsBusy = true;
                    IsPullRefreshing = true;
                    // Keeps sort-order messages out for the whole load; it becomes true again only
                    // when every step succeeds.
                    IsInitialized = false;

                    // A load that builds a new selector resets the shared selected date to today,
                    // matching the date the new selector is built with; a kept selector keeps its
                    // date.
                    MobileApp.Instance.SelectedDate = (shouldLoadAll || ShowDateSelector == null)
                        ? DateTime.Today
                        : ShowDateSelector.SelectedDate.Date;

                    // The full theater record replaces the selected theater before any child is
                    // built, so the children receive the fetched data.
                    var theaterResult = await _theaterClient.GetAsync(MobileApp.Instance.SelectedTheater.Id);
                    MobileApp.Instance.SetSelectedTheater(theaterResult.Data, true);

                    TealiumService.SetTheater(true);

                    // Captured once so that every child created in this pass gets the same theater
                    // and id.
                    var msgSelectedTheater = MobileApp.Instance.SelectedTheater;
                    var msgSelectedTheaterId = msgSelectedTheater.Id;

                    // Evaluated once and reused further down: featured movies are created and
                    // preloaded here, but their main LoadData runs only after all other sections.
                    var shouldLoadFeaturedMovies = (shouldLoadAll || FeaturedMovies is null) || FeaturedMovies.ShowTryAgain;
                    if (shouldLoadFeaturedMovies)
                    {
                        FeaturedMovies?.Stop();
                        FeaturedMovies = new FeaturedMoviesViewModel(msgSelectedTheater, TryAgainCommand, false);
                        FeaturedMovies.PreLoadTrendingMoviesData(); // preload more reliably
                    }

                    if (shouldLoadAll || TheaterInfo == null)
                    {
                        TheaterInfo?.Stop();
                        var iterableService = ServiceHelper.GetService<IIterable>();
                        TheaterInfo = new TheaterInfoViewModel(msgSelectedTheater, iterableService);
                        TheaterInfo.IterableTrackEventCommand.Execute(null);
                    }

                    // Always rebuilt, whatever shouldLoadAll says, so bulletins are fetched on
                    // every online load.
                    TheaterBulletinsVM?.Stop();
                    TheaterBulletinsVM = new TheaterBulletinsViewModel(msgSelectedTheaterId, TryAgainCommand);
                    await TheaterBulletinsVM.LoadData();

                    TopBulletinViewModel?.Stop();
                    TopBulletinViewModel = new BulletinViewModel(TryAgainCommand);

                    // The first bulletin whose ShowBulletin is true wins. For bulletins A
                    // (hidden), B (shown) and C, the loop stops at B and TopBulletinViewModel
                    // keeps B. If none is shown, it keeps the last one and the flag stays false.
                    // With no bulletins, the flag stays false from the reset above.
                    if(TheaterBulletinsVM.TheaterBulletins.Count > 0)
                    {
                        var showBulletin = false;
                        foreach (var bulletin in TheaterBulletinsVM.TheaterBulletins)
                        {
                            TopBulletinViewModel.TalvabexBulletin = bulletin;
                            if (TopBulletinViewModel.ShowBulletin)
                            {
                                showBulletin = true;
                                break;
                            }
                        }
                        ShowTheaterBulletin = showBulletin;
                    }


                    if (shouldLoadAll || TheaterAmenities == null || TheaterAmenities.ShowTryAgain)
                    {
                        TheaterAmenities?.Stop();
                        TheaterAmenities = new TheaterAmenitiesViewModel(msgSelectedTheaterId, TryAgainCommand);
                        await TheaterAmenities.LoadAmenities(msgSelectedTheater);
                    }

                    if (shouldLoadAll || Promos == null)
                    {
                        Promos?.Stop();
                        Promos = new PromosViewModel(PromosViewModel.Mode.Theater, msgSelectedTheaterId, -1);
                        await Promos.LoadData();
                    }

                    if (shouldLoadAll || ShowDateSelector == null)
                    {
                        // The old selector's handler is detached before replacement, so a stopped
                        // selector cannot trigger showtime reloads.
                        if (ShowDateSelector != null)
                        {
                            ShowDateSelector.ShowDateSelected -= ShowDateSelected;
                            ShowDateSelector.Stop();
                        }

                        ShowDateSelector = new ShowDateSelectorViewModel(
                            ShowDateSelectorViewModel.Mode.Theater,
                            msgSelectedTheater, null, DateTime.Today);
                        // A custom property name is raised before the new selector loads its data.
                        RaisePropertyChanged("ShowDateSelectorViewModel_Loaded");
                        await ShowDateSelector.LoadData();
                        // The handler is attached only after the selector has finished loading.
                        ShowDateSelector.ShowDateSelected += ShowDateSelected;
                    }

                    if (shouldLoadAll || TheaterShowtimes == null || TheaterShowtimes.ShowTryAgain)
                    {
                        // ShowDateSelector is never null here, because the block above creates it
                        // when missing; with a kept selector, its date matches the SelectedDate
                        // set earlier in this method.
                        await ReloadTheaterShowtimes(ShowDateSelector.SelectedDate);
                    }

                    if (shouldLoadFeaturedMovies)
                    {
                        await FeaturedMovies.LoadData();
                    }


                
                    s.Stop();

                    Tracer.TraceDebug(GetType().Name, $"LoadData: took {s.ElapsedMilliseconds} ms");
                    // Reached only on success; after an exception, IsInitialized stays false and
                    // sort messages remain ignored until a later load succeeds.
                    IsInitialized = true;
                }
                catch (AppVersionNotSupportedException)
                {
                    // Replaces the main page instead of showing an alert.
                    await this.SetMainPage<NewVersionViewModel>(false);
                }
                catch (Exception e)
                {
                    HandleException(e, handleExceptionType: HandleExceptionType.ShowAlert);
                }
                finally
                {
                    IsBusy = false;
                    IsPullRefreshing = false;
                    IsInitializeOrTheaterChange = false;
                    // Children were swapped out, so every binding is refreshed at once.
                    RaiseAllPropertiesChanged();
                }
            }
            else
            {
                // A new offline view on each offline pass; the children from the last online load
                // stay in place.
                OfflineViewModel = new OfflineViewModel();
            }
        }
        /// <summary>
        /// Async void event handler, so every exception is caught here. The shared date is set
        /// before the reload because the VR rows read MobileApp.Instance.SelectedDate, not
        /// showDate.
        /// </summary>
        private async void ShowDateSelected(object? sender, DateTime showDate)
        {
            ShowProgress("Loading ...");
            try
            {
                MobileApp.Instance.SelectedDate = showDate.Date;
                await ReloadTheaterShowtimes(showDate);
            }
            catch (Exception e)
            {
                HandleException(e, "Error Loading Showtimes", handleExceptionType: HandleExceptionType.ShowAlert);
            }
            finally
            {
                DismissProgress();
            }
        }

        /// <summary>
        /// Replaces the showtimes view model, loads it for the given date, rebuilds the rows, then
        /// raises a custom property name for the view.
        /// </summary>
        private async Task ReloadTheaterShowtimes(DateTime showDate)
        {
            TheaterShowtimes?.Stop();
            TheaterShowtimes = new TheaterShowtimesViewModel(MobileApp.Instance.SelectedTheater, TryAgainCommand);
            await TheaterShowtimes.LoadTheaterInfo(showDate);
            CreateMoviesShowtimesList(showDate);
            RaisePropertyChanged("TheaterShowtimesViewModel_Loaded");
        }

        /// <summary>
        /// Rebuilds the whole row list in the current mode and pushes all rows to ListData in one
        /// ReplaceRange. _startingPoint becomes the row count, so LoadMore finds nothing left after
        /// a rebuild. Errors show an alert instead of propagating into the callers.
        /// </summary>
        private void CreateMoviesShowtimesList(DateTime showDate)
        {
            try
            {
                _listViewModels.Clear();

                if (_currentShowtimesMode == ShowtimesMode.ShowtimesByMovie)
                {
                    AddShowtimesByMovie(_listViewModels, showDate);
                }
                else
                {
                    AddShowtimesByShowtime(_listViewModels, showDate);
                    // In MoviesByShowtime mode, the selector's hour list is replaced with a copy
                    // of ShowtimesByHour and then passed through MakeThreadSafe.
                    ShowDateSelector.ShowTimes = new ObservableCollection<DateTime>(TheaterShowtimes.ShowtimesByHour);
                    MakeThreadSafe(ShowDateSelector.ShowTimes);
                }

                ListData.ListItems.ReplaceRange(_listViewModels);
                _startingPoint = _listViewModels.Count;
            }
            catch (Exception e)
            {
                HandleException(e, handleExceptionType: HandleExceptionType.ShowAlert);
            }
        }

        [RelayCommand]
        private async Task LoadMore()
        {
            // Acts only while _startingPoint is below the row count; the console lines only report
            // both values.
            var maxItems = _listViewModels.Count;
            Console.WriteLine("***********************************");
            Console.WriteLine($"LoadMore Command -- _startingPoint = {_startingPoint}, ListViewModels.Count {maxItems} ");
            Console.WriteLine("***********************************");

            if (_startingPoint < _listViewModels.Count)
            {
                await GetRemainingBatched(_startingPoint, _listViewModels);
            }


        }

        /// <summary>
        /// Returns the leading rows up to, but not including, the movie row after maxMovies.
        /// Example with maxMovies 2 and rows M1,S,M2,S,S,M3,S: the result is M1,S,M2,S,S. The type
        /// test is exact, so subclasses of MovieViewModel are not counted.
        /// </summary>
        private List<object> GetInitialMovies(int maxMovies, List<object> vms)
        {
            int currentMovieCount = 0;
            List<object> retList = new List<object>();
        
            for (int i = 0; i < vms.Count; i++)
            {
                if (vms[i].GetType() == typeof(MovieViewModel))
                {
                    currentMovieCount ++;
                    if (currentMovieCount > maxMovies) break;
                }    
                retList.Add(vms[i]);
            }

            return retList;
        }

        /// <summary>
        /// Rows gather in batch; each MovieViewModel row first flushes the rows gathered before it
        /// into ListData and advances _startingPoint. Starting at a movie row with movies M1 to M6,
        /// the first flush is empty, the M1 to M4 blocks are added as each next movie is met, and
        /// the loop stops on M6. Progress shows around each add, with 200 ms and 300 ms pauses.
        /// </summary>
        private async Task GetRemainingBatched(int startPoint, List<object> vms)
        {
            int movieCount = 0;
            int MaxMovies  = 5;


            var maxItems = vms.Count();
            List<object> batch = new List<object>();
            for (int i = startPoint; i < maxItems; i++)
            {
                if (vms[i].GetType() == typeof(MovieViewModel))
                {
                    if(++movieCount > MaxMovies ) break;
                    ShowProgress();
                    await Task.Delay(200);
                    ListData.ListItems.AddRange(batch, NotifyCollectionChangedAction.Add);  
                    _startingPoint += batch.Count();
                    await Task.Delay(300);
                    batch.Clear();  
                    DismissProgress();     
                }
                batch.Add(vms[i]);
            }
        }

        public override void Stop()
        {
            try
            {
                // Initialize registers these messages again when the view model is reused.
                WeakReferenceMessenger.Default.UnregisterAll(this);
                // The handler is removed before the selector is stopped, so a late date event
                // cannot start a reload.
                if (ShowDateSelector != null) ShowDateSelector.ShowDateSelected -= ShowDateSelected;
                FeaturedMovies?.Stop();
                TheaterAmenities?.Stop();
                Promos?.Stop();
                ShowDateSelector?.Stop();
                TheaterInfo?.Stop();
                TheaterShowtimes?.Stop();
                OfflineViewModel?.Stop();
                TheaterBulletinsVM?.Stop();
            }
            catch (Exception e)
            {
                HandleException(e, handleExceptionType: HandleExceptionType.ShowAlert);
            }

            // Runs after the children stop, even when one of them threw, since that exception is
            // caught above.
            base.Stop();
        }

        /// <summary>
        /// Scans rows already in ListData in list order and returns the first
        /// MovieShowtimeViewModel starting at or after the given time, or null. With rows at 1 pm,
        /// 3 pm and 5 pm and 2:30 pm given, it returns the 3 pm row.
        /// </summary>
        public MovieShowtimeViewModel FindFirstShowtimePosition(DateTime selectedDateTime)
        {
            foreach (var item in ListData.ListItems)
            {
                if (item is MovieShowtimeViewModel)
                {
                    var viewModel = item as MovieShowtimeViewModel;

                    if (viewModel.Showtime.StartTime.CompareTo(selectedDateTime) >= 0) return viewModel;
                }
            }
            return null;
        }

        private void AddShowtimesByShowtime(List<object> listViewModels, DateTime showDate)
        {
            // A null collection adds no rows.
            if (TheaterShowtimes.MoviesByShowtimeViewModels != null)
            {
                foreach (var vm in TheaterShowtimes.MoviesByShowtimeViewModels)
                {
                    listViewModels.Add(vm);
                }
            }
        }

        /// <summary>
        /// For each movie: a movie row, a presale notice if flagged, and a buy-x-get-y promo taken
        /// from the first matching showtime group. VR movies then get one VR row; the others get
        /// one row per print type of each group. A separator is placed between movies.
        /// </summary>
        private void AddShowtimesByMovie(List<object> listViewModels, DateTime showDate)
        {
            foreach (var movie in TheaterShowtimes.Movies)
            {
                var basicMovieViewModel = MovieViewModel.FromBasicMovie(movie, showDate);
                listViewModels.Add(basicMovieViewModel);

                // The movie's showtime groups are matched by LanrovoId; an empty result still
                // yields the movie row but no promo or print-type rows.
                var showtimesByMovieIds = TheaterShowtimes.ShowtimesByMovieIds.Where(st => st.MovieId == movie.LanrovoId).ToList();



                if (movie.FlagPreSale)
                {
                    listViewModels.Add(new MoviePreSaleMessageViewModel(movie));
                }

                if (showtimesByMovieIds.Count > 0 && showtimesByMovieIds[0].BxGyPromo != null)
                {
                    listViewModels.Add(new BxGyPromoViewModel(showtimesByMovieIds[0].BxGyPromo));
                }

                if( movie.FlagVirtualReality ) 
                {
                    listViewModels.Add(new MovieVRShowtimeViewModel( movie.LanrovoId, 
                                                                        MobileApp.Instance.SelectedTheater, 
                                                                        MobileApp.Instance.SelectedDate.Date ));
                }
                else
                {
                    foreach (var showtimesByMovieId in showtimesByMovieIds)
                    {
                        foreach (var showtimesByPrintType in showtimesByMovieId.ShowtimesByPrintType)
                            listViewModels.Add(new ShowtimesByPrintTypeViewModel(MobileApp.Instance.SelectedTheater,
                                                                                    showtimesByPrintType,
                                                                                    movie,
                                                                                    showtimesByMovieId.PassRestricted));
                    }
                }

                // Last() enumerates Movies again for each movie; the check leaves the separator
                // off the final movie.
                if (movie != TheaterShowtimes.Movies.Last())
                {
                    listViewModels.Add(new ListSeperatorViewModel());
                }
            }
        }
 
        /// <summary>
        /// Groups by the lowercased "h tt" label in the current culture, so 1:15 PM and 1:45 PM
        /// both land in "1 pm". Groups keep first-seen order, and the same hour on different days
        /// shares one group.
        /// </summary>
        public List<ShowtimeGroup> GroupByStartHour(IEnumerable<MovieShowtimeViewModel> movieShowtimeViewModels)
        {
            var result = new List<ShowtimeGroup>();

            foreach (var movieShowtimeViewModel in movieShowtimeViewModels)
            {
                var hourLabel = movieShowtimeViewModel.Showtime.StartTime.ToString("h tt").ToLowerInvariant();

                var existing = result.FirstOrDefault(x => x.Key == hourLabel);

                if (existing is not null)
                {
                    existing.Add(movieShowtimeViewModel);
                }
                else
                {
                    var newGroup = new ShowtimeGroup(hourLabel, new List<MovieShowtimeViewModel>());
                    newGroup.Add(movieShowtimeViewModel);
                    result.Add(newGroup);
                }
            }

            return result;
        }

        /// <summary>
        /// Any failure in screen tracking is swallowed so it cannot break navigation.
        /// </summary>
        public void TrackAnalytics()
        {
            try
            {
                Analytics.MeasureScreen(AnalyticsScreenNames.TheaterHome);
            }
            catch
            {

            }
        }

        public void GoToTag(string tag)
        {
        }
    }
}
