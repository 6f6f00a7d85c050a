 /*
  * Hosts the theaters screen as two tabs, favorites at index 0 and nearby at index 1, each backed
  * by its own child view model. Initialize sets up the children, loads both concurrently through
  * LoadData, then subscribes to login changes, and Stop stops the children and removes that
  * subscription. Which tab shows is decided by Prepare when a caller passes a tag, and otherwise
  * after loading by whether any favorites exist, again on each login change. Pull-to-refresh
  * reuses LoadData.
  */
 using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TheatersViewModel : TalvabexTabbedViewModel<TheatersViewModel.Parameters>, ITalvabexTabViewModel
    {
        /// <summary>
        /// Set by Prepare; when true, LoadData leaves the caller's chosen tab alone instead of
        /// picking one from the favorites count.
        /// </summary>
        bool _didPrepare;

        public const string FavoritesTag = "FavoritesTag";
        public const string NearbyTag = "NearbyTag";

        [ObservableProperty]
        FavoriteTheatersViewModel favoriteTheatersViewModel;

        [ObservableProperty]
        NearbyTheatersViewModel nearbyTheatersViewModel;


        public bool HasFavoriteTheater
        {
            get
            {
                return FavoriteTheatersViewModel?.FavoriteTheaters != null && FavoriteTheatersViewModel.FavoriteTheaters.Count > 0;
            }
        }



        public TheatersViewModel()
        {
            Title = "Theatres";
            InAppMessagePageName = "TheatresSelection";

            // The favorites tab gets FindTheatersCommand so it can switch the user to the nearby
            // tab. Adding favorites first and nearby second fixes the tab indices 0 and 1 that
            // GoToTag and FindTheaters depend on.
            FavoriteTheatersViewModel = new FavoriteTheatersViewModel(this.FindTheatersCommand);
            TabViewModels.Add(FavoriteTheatersViewModel);

            NearbyTheatersViewModel = new NearbyTheatersViewModel();
            TabViewModels.Add(NearbyTheatersViewModel);

            AutoTrackTealiumPageView = true;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            RaisePropertyChanged(nameof(TabViewModels));

            // The modal flag is copied before LoadData so both children have it when they
            // initialize.
            FavoriteTheatersViewModel.InModalNavigation = this.InModalNavigation;
            NearbyTheatersViewModel.InModalNavigation = this.InModalNavigation;

            await LoadData();

            IsInitialized = true;

            // Subscribed after the first load and removed in Stop, so calls to Initialize and Stop
            // need to come in pairs.
            Account.Instance.LoginStateChanged += OnLoginStateChanged;
        }

        public override void Stop()
        {
            base.Stop();

            FavoriteTheatersViewModel.Stop();
            NearbyTheatersViewModel.Stop();

            Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        }

        [RelayCommand]
        void FindTheaters()
        {
            // Index 1 is the nearby tab because of the order tabs were added in the constructor.
            SelectedTab = 1; // Nearby tab
        }

        [RelayCommand]
        public async Task PullRefreshHandler()
        {
            try
            {
                IsPullRefreshing = true;
                await LoadData();
            }
            finally
            {

                // The finally block clears the refresh indicator even if loading throws, and it
                // does so on the main thread because the property drives UI.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsPullRefreshing = false;
                });
            }

        }

        /// <summary>
        /// Re-runs only the nearby tab's initialization, then renotifies TabViewModels so bound tab
        /// views refresh.
        /// </summary>
        public async Task LoadNearbyTheaters()
        {
            await NearbyTheatersViewModel.Initialize();
            RaisePropertyChanged(nameof(TabViewModels));
        }

        public async Task LoadData()
        {
            try
            {
                IsBusy = true;

                //Start performance trace.
                var trace = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeTheatresTab);

                Task loadFavoriteTheaters = FavoriteTheatersViewModel.Initialize();

                Task loadNearbyTheaters = NearbyTheatersViewModel.Initialize();

                // Both tabs load concurrently; if either faults, WhenAll rethrows and the catch
                // below logs it.
                await Task.WhenAll([loadFavoriteTheaters, loadNearbyTheaters]);

                if (!_didPrepare)
                {
                    // Tab selection changes UI, so it is marshaled to the main thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SelectNearByTagIfNoFavorites();
                    });
                }

                //Stop the trace
                Performance.StopTrace(trace);


            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a failed load leaves the screen usable, and
                // the finally block still clears IsBusy.
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnLoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            // Login can change the favorites list, so the tab choice is re-evaluated, even when
            // Prepare requested a tab.
            SelectNearByTagIfNoFavorites();
        }

        public void TrackAnalytics()
        {
            // Any analytics exception is discarded so tracking can never break the caller.
            try
            {
                Analytics.MeasureScreen(AnalyticsScreenNames.Theaters);

                TrackNavigationClick(AnalyticsScreenNames.Theaters, null, null);

            }
            catch { }

        }


        /// <summary>
        /// An unknown or null tag matches neither constant and leaves SelectedTab unchanged.
        /// </summary>
        public void GoToTag(string tag)
        {
            if (tag == FavoritesTag)
                SelectedTab = 0;
            else if (tag == NearbyTag)
                SelectedTab = 1;
        }

        void SelectNearByTagIfNoFavorites()
        {
            // A null or empty favorites list selects nearby; one or more favorites select
            // favorites.
            if (FavoriteTheatersViewModel.FavoriteTheaters != null && FavoriteTheatersViewModel.FavoriteTheaters.Count > 0)
                GoToTag(FavoritesTag);
            else
                GoToTag(NearbyTag);
        }

        public override void Prepare(Parameters parameter)
        {
            // Any tag other than NearbyTag, including null or an unknown string, falls back to the
            // favorites tab.
            if (parameter.SelectedTag == NearbyTag)
                GoToTag(NearbyTag);
            else
                GoToTag(FavoritesTag);

            _didPrepare = true;
        }

        public class Parameters
        {
            public Parameters()
            {
                // Without an explicit tag, Prepare opens the favorites tab.
                SelectedTag = FavoritesTag;
            }
            public string SelectedTag { get; set; }
        }
    }
}
