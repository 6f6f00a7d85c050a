/*
 * Code-behind for the movies page. The constructor takes the location manager from the view model
 * and subscribes two handlers to its changes: one updates the search button text and the other
 * updates the header. It then starts loading the movie grid, builds three tabs over the same grid,
 * and subscribes to view model events for navigation and the activity indicator. When the selected
 * tab changes, the location is refreshed and the width of the location search view is recomputed.
 * A flag stops the location search modal from being pushed twice while one push is running.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Lanrovo.Mobile.Constants;

namespace Lanrovo.Mobile.Views
{
    public partial class MoviesPage : TalvabexContentPage<MoviesViewModel>, ITalvabexScrollableView
    {
        [Flags]
        public enum MoviesPageStackChildren : int
        {
            Edit,
            Book,
            Offers,
            Thumbs
        }

        private readonly LocationManager _location;
        private readonly IAppStateManager _appState;
        private readonly ISettingsManager _settings;
        private readonly IIdentityManager _identity;
        private readonly IConfigService _configService;
        private readonly ITeatherService _theatherService;
        private bool _isActiveLocateSearchPage;

        public MoviesPage()
        {
            InitializeComponent();

            // The page uses the view model's manager instead of creating its own, so location
            // changes raised there reach both handlers below.
            _location = ViewModel.LocationManger;
            _location.LocationChanged += UpdateLocationText;
            _location.LocationChanged += UpdateCardListing;
            _settings = new SettingsManager();
            _appState = new AppStateManager();
            _identity = new IdentityManager(_settings);
            _configService = new ConfigService();
            _theatherService = new TheatherService();

            // InitCardListing is async void, so it runs only up to its first await before the
            // constructor continues with the tab setup and event subscriptions.
            InitCardListing();
            InitFilters();
            InitGestures();

            if (Constants.IsIOSVersionLessThanMinimumOS)
            {
                DependencyService.Get<iOSMinimumRequiredOSService>()
                    .DisplayMinimumRequirementOsAlert();
            }

            // All three tabs are added over the same MoviesGrid.
            var moviesTabs = new TalvabexTab();
            moviesTabs.AddMovieshowingTab(MoviesGrid);
            moviesTabs.AddComingsoonTab(MoviesGrid);
            moviesTabs.AddSpecialestTab(MoviesGrid);
            
            TabControl.SetTabs(moviesTabs);
            TryAgainHeader.TextStyle = TextStyleType.HeaderLarge;

            ViewModel.NavigateToActiveLocateSearchView += OpenLocationSearch;
            ViewModel.ShowSearchCinemasIcon += ShowSearchCinemasIconHandler;
            ViewModel.NavigateWithAnimationToAnotherDatePage += NavigateWithAnimationToAnotherDatePageHandler;
            ViewModel.ActivityIndicatorVisiblityChanged += ActivityIndicatorVisiblityChangedHandler;
        }

        
        private void UpdateCardListing(object sender, EventArgs e)
        {
            MoviesHeader.Text = MoviesHeaderText;
        }

        private void UpdateLocationText(object sender, EventArgs e)
        {
            LocateSearchView.SearchButtonText = _location.LocationText;
        }

        
        private void UpdateCardListing()
        {
        }

        private void ShowSearchCinemasIconHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The flag ignores any request that arrives while a push is still pending. It is cleared
        /// once PushModalAsync completes, and background loading restarts after a 30 ms delay.
        /// </summary>
        private async void OpenLocationSearch(object sender, EventArgs e)
        {
            if (_isActiveLocateSearchPage) return;

            _isActiveLocateSearchPage = true;

            await Navigation.PushModalAsync(new LocateSearchBar(), false);

            _isActiveLocateSearchPage = false;
            await Task.Delay(30);
            StartLoadingBackground();
        }

        private void NavigateWithAnimationToAnotherDatePageHandler(object sender, TalvabexResultEventArgs<DateTime> args)
        {
            var selectBookingDate = args.Args;
            // The push is not awaited, so this handler returns at once.
            Navigation.PushAsync(new DateSelectionPage(selectBookingDate, true));
        }

        private void ActivityIndicatorVisiblityChangedHandler(object sender, TalvabexResultEventArgs<bool> args)
        {
            activityIndicatorLayout.IsVisible = args.Args;
        }

        private async void InitCardListing()
        {
            // Resetting the flag here lets location search open after the listing is rebuilt.
            _isActiveLocateSearchPage = false;
            FeaturedScrollerView.ViewModel.ClearFeaturedScroller();
            // The welcome back notification is shown only when recommended movies were already
            // initialized.
            if (ViewModel.RecommendedMoviesViewModel.RecommendedMoviesInitialized)
            {
                ViewModel.RecommendedMoviesViewModel.LoadAndShowWelcomeBackNotfication();
            }

            await ViewModel.LoadAndSetMoviesGrid();
            await StartLoadingBackground();
        }

        private void InitFilters()
        {
        }

        private void UpdateLocateSearchViewColumnSpacing()
        {
            var tabs = TabControl.Tabs;
            // With two tabs on a 390 dp screen, the width is 390 / 1.98, about 197 dp, with no
            // spacing. Any other tab count gives 390 / 1.49, about 262 dp, with 12 spacing.
            if (tabs.Count == 2)
            {
                LocateSearchView.ColumnSpacing = 0;
                LocateSearchView.WidthRequest = DeviceScreen.WidthInDp / 1.98;
            }
            else
            {
                LocateSearchView.ColumnSpacing = 12;
                LocateSearchView.WidthRequest = DeviceScreen.WidthInDp / 1.49;
            }
        }

        private void InitGestures()
        {
            // The second argument is evaluated once, at registration, so it holds the busy state
            // from construction time and not from the moment of each tap.
            LocateSearchView.RegisterTapEvent(async (sender, e) => await LocateSearchView.LocateSearchViewModel.TryShowLocationOptions(), ViewModel.IsBusy == false);
        }

        #region UI Events Handlers

        private async void TabSelectionChanged(object sender, TabSelectionChangedArgs eventArgs)
        {
            // If either the new or the old position is a Title tab, both are replaced with their
            // WithNoError forms before being passed on.
            if (eventArgs.Position.TabPosition == TabPositionType.Title
                || eventArgs.Position.OldPosition.TabPosition == TabPositionType.Title)
            {
                eventArgs.Position = eventArgs.Position.WithNoError();
                eventArgs.OldPosition = eventArgs.OldPosition.WithNoError();
            }

            TabSelectionChanged(eventArgs.Position, eventArgs.OldPosition);
        }


        private void TabSelectionChanged(TabPosition position, TabPosition oldPosition)
        {
            // The overload checks Title again and does nothing when either position is still a
            // Title tab.
            if (position.TabPosition == TabPositionType.Title || oldPosition.TabPosition == TabPositionType.Title)
                return;

            // RefreshLocation is discarded rather than awaited, so the listing and spacing updates
            // below run before it finishes.
            _ = _location.RefreshLocation();

            UpdateCardListing();
            UpdateLocateSearchViewColumnSpacing();
        }

        public void TouchHandler()
        {
            // Tab counts are reloaded only when the Movies tab is selected, but spacing is
            // recomputed on every touch.
            if (TabControl.TabSelectedView.Position.TabPosition == TabPositionType.Movies)
            {
                ReloadTabCounts();
            }

            UpdateLocateSearchViewColumnSpacing();
        }

        private void ReloadTabCounts()
        {
        }

        #endregion

        public void ScrollToTop()
        {
            // The null-conditional call does nothing when ScrollView is null, and the animated
            // scroll is not awaited.
            ScrollView?.ScrollToAsync(0, 0, true);
        }
    }
}
