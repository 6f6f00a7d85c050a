/*
 * Builds the Home tab as an ordered list of panel view models shown through ListData. Initialize
 * creates the child view models and subscribes to messenger messages and to account and theater
 * events. LoadDataHelper then refreshes the remote decision flags and the dynamic-order answer,
 * loads each enabled panel, and PopulateListData chooses which panels appear and in what order.
 * The Show* properties combine app settings, login state, decision flags and child state, and they
 * gate both loading and display. Refresh messages, ticket changes, reward redemptions and login
 * changes all re-enter the same load path, a flag keeps loads from overlapping, and Stop removes
 * every subscription.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Optimizely;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Devices;
using Mopups.Interfaces;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.ViewModels;

public partial class HomeViewModel : TalvabexViewModel, ITalvabexTabViewModel
{
    /// <summary>
    /// Set by a refresh message. Refresh clears it only after a load actually runs, so a request
    /// that arrives while busy or before initialization stays pending for a later Refresh call.
    /// </summary>
    private bool RefreshNeeded;

    /// <summary>
    /// Re-entrancy guard for LoadDataHelper. A second call while one is running returns at once
    /// rather than waiting or queueing, and the finally block clears the flag even when the load
    /// throws.
    /// </summary>
    private bool _isLoading;
    private readonly IDataService _dataService;
    private const string InlineErrorTitle = "Loading Error";
    private const string InlineErrorMsg = "There was an error loading Home Page Data";
    /// <summary>
    /// Panel keys from the remote flag service, read only while that service is enabled. Until then
    /// it stays null, and DisplaySecondOrderPanels uses its built-in order whenever this is null or
    /// empty.
    /// </summary>
    private List<string> _sort_order;

    public IAsyncRelayCommand PullRefreshCommand { get; protected set; }
    public IAsyncRelayCommand<bool> RefreshCommand { get; protected set; }

    public IAsyncRelayCommand MCPWelcomeMessageCloseCommand { get; protected set; }
    public IAsyncRelayCommand MCPWelcomeMessageCTACommand { get; protected set; }

    private bool IsOnline => MobileApp.Instance.Mode == MobileAppMode.Online;

    /// <summary>
    /// These Show* properties are computed on each read and have no backing fields, so the view
    /// only sees new values when a change is raised for them. LoadDataHelper ends with
    /// RaiseAllPropertiesChanged for that reason, and ShowDashboard is also raised whenever
    /// AccountDashboardViewModel is set.
    /// </summary>
    public bool ShowDashboard => AccountDashboardViewModel is { ShowDashboard: true };
    public bool ShowSignInView => SignedOutUserViewModel is { ShowSignInView: true };
    // This name Feature Toggle check also checks if the account is logged in - bc there should never be a case when account is not logged in and it is called
    public bool ShowRecommendedMoviesView => Account.Instance.IsLoggedIn && MobileApp.Instance.Settings.EnableRecommendedMovies;
    public bool ShowHotMovieView => HotMovieViewModel is not null && MobileApp.Instance.Settings.EnableHotMovieView;
    public bool ShowRewardProgressView => RewardProgressBarViewModel is not null &&
                                          MobileApp.Instance.Settings.EnableRewardProgressBarView &&
                                          Account.Instance.IsLoggedIn &&
                                          Account.Instance.AccountSummary is not null;
    public bool ShowBulletinView => BulletinVM is not null && MobileApp.Instance.Settings.EnableBulletinView;
    /// <summary>
    /// The platinum panel needs the view model and a tier progress message whose Title and
    /// Description are both non-blank. A message with a title but a whitespace-only description
    /// keeps the panel hidden.
    /// </summary>
    public bool ShowMCPView => TalvabexPlatinumGradientViewModel is not null
                               && MobileApp.Instance.Settings.EnableTalvabexPlatinumGradientView
                               && MCPSubscriptionsTierProgressMessage is not null
                               && !String.IsNullOrWhiteSpace(MCPSubscriptionsTierProgressMessage?.Title)
                               && !String.IsNullOrWhiteSpace(MCPSubscriptionsTierProgressMessage?.Description);

    /// <summary>
    /// Each of these also requires its Decision flag. Those flags start true and are only
    /// overwritten while remote flags are enabled, so with them disabled the app settings alone
    /// decide.
    /// </summary>
    public bool ShowPromoAdView => HomePromoAdViewModel is not null && MobileApp.Instance.Settings.EnableHomePagePromoAdsView && DecisionHomePromoAdsVisible;
    public bool ShowFeaturedMoviesView => FeaturedMoviesViewModel is not null && MobileApp.Instance.Settings.EnableFeaturedMoviesView && DecisionFavoriteMoviesVisible;
    public bool ShowWatchListView => MobileApp.Instance.Settings.EnableHomeWatchListView && Account.Instance.IsLoggedIn && MobileApp.Instance.Settings.WatchListActive && DecisionWatchListVisible;
    public bool ShowGoNowView => GoNowViewModel is not null && MobileApp.Instance.Settings.EnableGoNowView && DecisionGoNowShowtimesVisible;
    public bool ShowFeaturedRewardsScrollerView => FeaturedRewardsScrollerViewModel is not null && MobileApp.Instance.Settings.EnableFeaturedRewardsScrollerView && DecisionFeaturedRewardsVisible;
    public bool ShowFailedPaymentView => FailedSubscriptionsPaymentVM is not null && Account.Instance.HasInvalidPayment;
    /// <summary>
    /// Upsell needs a logged-in account whose summary reports at least one ticket, and it is
    /// suppressed while the dashboard already displays the user's tickets. For example,
    /// TicketsCount 2 with DisplayYourTickets false shows it, while TicketsCount 0 never does.
    /// </summary>
    public bool ShowUpsellSIATView =>
        UpsellSIATViewModel is not null &&
        MobileApp.Instance.Settings.EnableUpsellSIATView &&
        Account.Instance.IsLoggedIn &&
        Account.Instance.AccountSummary is not null &&
        Account.Instance.AccountSummary.TicketsCount > 0 &&
        !AccountDashboardViewModel.DisplayYourTickets;


    public bool ShowLocationDisplay => HomeLocationDisplayViewModel is not null;
    /// <summary>
    /// Scratch list that PopulateListData clears and refills on every build before copying it into
    /// ListData.ListItems. The Display* methods and AddItem only append to it.
    /// </summary>
    private List<object> _listViewModels = new List<object>();
    private string hotMovieIdString = string.Empty;

    [ObservableProperty]
    private bool _theaterChanged;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowDashboard))]
    private AccountDashboardViewModel _accountDashboardViewModel;

    [ObservableProperty] private TalvabexPlatinumGradientViewModel _talvabexPlatinumGradientViewModel;

    [ObservableProperty]
    private RewardProgressBarViewModel _rewardProgressBarViewModel;

    [ObservableProperty]
    private FeaturedMoviesViewModel _featuredMoviesViewModel;

    [ObservableProperty]
    private GoNowViewModel _goNowViewModel;

    [ObservableProperty]
    private FeaturedRewardsScrollerViewModel _featuredRewardsScrollerViewModel;

    [ObservableProperty]
    private HomePromoAdViewModel _homePromoAdViewModel;

    [ObservableProperty]
    private HomeFavoriteTheatersViewModel _homeFavoriteTheatersViewModel;

    [ObservableProperty]
    private HomeWatchListViewModel _homeWatchListViewModel;

    [ObservableProperty]
    private OfflineViewModel _offlineViewModel;

    [ObservableProperty]
    private LocateSearchTheatersViewModel _locateSearchTheatersViewModel;

    [ObservableProperty]
    private PushNotificationPromptViewModel _pushNotificationPromptViewModel;

    [ObservableProperty]
    private DismissiblePushNotificationPromptViewModel _dismissiblePushNotificationPromptViewModel;

    [ObservableProperty]
    private UpsellSIATViewModel _upsellSIATViewModel;

    [ObservableProperty]
    private FailedSubscriptionPaymentViewModel _failedSubscriptionsPaymentVM;

    [ObservableProperty]
    private BulletinViewModel _bulletinVM;

    [ObservableProperty]
    private bool _showLocateSearchTheater;

    [ObservableProperty]
    private HotMovieViewModel _hotMovieViewModel;

    [ObservableProperty]
    private RecommendedMoviesViewModel _recommendedMoviesViewModel;

    [ObservableProperty]
    private bool _dynamicHomeOrder;

    /// <summary>
    /// The Decision flags default to true, so every panel is allowed until
    /// SetOptimizelyFeatureFlags assigns them.
    /// </summary>
    [ObservableProperty]
    private bool _decisionFavoriteTheatersVisible = true;
    [ObservableProperty]
    private bool _decisionFavoriteMoviesVisible = true;
    [ObservableProperty]
    private bool _decisionFeaturedRewardsVisible = true;
    [ObservableProperty]
    private bool _decisionGoNowShowtimesVisible = true;
    [ObservableProperty]
    private bool _decisionHomePromoAdsVisible = true;
    [ObservableProperty]
    private bool _decisionWatchListVisible = true;

    private HomeLocationDisplayViewModel _homeLocationDisplayViewModel;
    public HomeLocationDisplayViewModel HomeLocationDisplayViewModel
    {
        get => _homeLocationDisplayViewModel;
        set => SetProperty<HomeLocationDisplayViewModel>(ref _homeLocationDisplayViewModel, value);
    }

    private SignedOutUserExpandedViewModel _signedOOutUserVM;
    public SignedOutUserExpandedViewModel SignedOutUserViewModel
    {
        get => _signedOOutUserVM;
        protected set
        {
            _signedOOutUserVM = value;
            RaisePropertyChanged(nameof(SignedOutUserViewModel));
        }
    }

    /// <summary>
    /// PullRefresh and RefreshCommand run a full load, while TryAgainCommand runs ReloadData, which
    /// reloads only panels reporting ShowTryAgain. TryAgainCommand is created here so
    /// SetupSupportViewModels can hand the same instance to the child panels. IsBusy starts true so
    /// the page reads as busy until Initialize completes.
    /// </summary>
    public HomeViewModel(IDataService dataService, IMobileClient mobileClient)
    {
        Title = "Home";
        InAppMessagePageName = "Home";
        _dataService = dataService;
        _mobileClient = mobileClient;

        PullRefreshCommand = new AsyncRelayCommand(PullRefresh);
        RefreshCommand = new AsyncRelayCommand<bool>(LoadData);

        TryAgainCommand = SetupAsyncCommand(ReloadData, false, false, CommandCoordinatorScope.ViewModel);

        // MCP Welcome message Popup Pages Handlers (X close and see all plans)
        MCPWelcomeMessageCloseCommand = new AsyncRelayCommand(MCPWelcomeMessageCloseHandler);
        MCPWelcomeMessageCTACommand = new AsyncRelayCommand(MCPWelcomeMessageCTAHandler);

        IsBusy = true;


        AutoTrackTealiumPageView = true;
    }

    /// <summary>
    /// Read from the shared account on every access. It is null when there is no account status or
    /// no message, and ShowMCPView treats that as hidden.
    /// </summary>
    public Message MCPSubscriptionsTierProgressMessage => Account.Instance?.CustomerAcctStatus?.SubscriptionsTierProgressMessage;

    /// <summary>
    /// Title and description fall back to an empty string when the welcome text is null or blank,
    /// so the welcome pop-up bound to them never receives whitespace-only text.
    /// </summary>
    public string MCPWelcomeMessageTitle =>
        !String.IsNullOrWhiteSpace(Account.Instance.CustomerAcctStatus?.HomePageSubscriptionsTierWelcomeMessage.Title)
            ? Account.Instance.CustomerAcctStatus.HomePageSubscriptionsTierWelcomeMessage.Title
            : String.Empty;

    public string MCPWelcomeMessageDescription =>
        !String.IsNullOrWhiteSpace(Account.Instance.CustomerAcctStatus?.HomePageSubscriptionsTierWelcomeMessage.Description)
            ? Account.Instance.CustomerAcctStatus.HomePageSubscriptionsTierWelcomeMessage.Description
            : String.Empty;

    /// <summary>
    /// Undoes everything Initialize and SetupMessagesAndEvents attached: all messenger
    /// registrations for this instance, the login and selected-theater handlers and the favorites
    /// PropertyChanged handler. It then stops each child view model that exists, and the null
    /// checks skip children that were never created, as when the page started offline.
    /// </summary>
    public override void Stop()
    {
        base.Stop();
        WeakReferenceMessenger.Default.UnregisterAll(this);
        Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
        MobileApp.Instance.SelectedTheaterChanged -= OnSelectedTheaterChanged;

        if (HomeFavoriteTheatersViewModel != null)
        {
            HomeFavoriteTheatersViewModel.PropertyChanged -= HomeFavoriteTheatersViewModel_PropertyChanged;
        }

        SignedOutUserViewModel?.Stop();
        HomePromoAdViewModel?.Stop();
        FeaturedMoviesViewModel?.Stop();
        FeaturedRewardsScrollerViewModel?.Stop();
        HomeFavoriteTheatersViewModel?.Stop();
        HomeWatchListViewModel?.Stop();
        LocateSearchTheatersViewModel?.Stop();
        PushNotificationPromptViewModel?.Stop();
        UpsellSIATViewModel?.Stop();
        DismissiblePushNotificationPromptViewModel?.Stop();
        OfflineViewModel?.Stop();
        FailedSubscriptionsPaymentVM?.Stop();
        BulletinVM?.Stop();
        GoNowViewModel?.Stop();
        RewardProgressBarViewModel?.Stop();
        HomeLocationDisplayViewModel?.Stop();
        HotMovieViewModel?.Stop();
        RecommendedMoviesViewModel?.Stop();
    }

    /// <summary>
    /// Marks the page uninitialized, replaces ListData and makes sure the shared dashboard is
    /// initialized, then splits by connectivity. Online, it creates every panel view model,
    /// subscribes to messages, shows a loading indicator and runs a full load. Offline, it creates
    /// only OfflineViewModel and builds a list holding it. An exception is written to the console
    /// and rethrown, which leaves IsInitialized false and so keeps Refresh from loading.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        // This singleton is initialized again after a restart, once Stop has dropped its handlers.
        MobileApp.Instance.SelectedTheaterChanged -= OnSelectedTheaterChanged;
        MobileApp.Instance.SelectedTheaterChanged += OnSelectedTheaterChanged;

        try
        {
            IsInitialized = false;
            ListData = new ListViewModel();

            // Resolved from the service container, so it is shared rather than owned here, and it
            // is only initialized when it has not been already.
            AccountDashboardViewModel = ServiceHelper.GetService<AccountDashboardViewModel>();

            if (!AccountDashboardViewModel.IsInitialized)
            {
                await AccountDashboardViewModel.Initialize();
            }

            // Assigned each time (not ??=), so a page made anew after a restart is handed it too.
            SignedOutUserViewModel = SignedOutUserViewModel ?? new SignedOutUserExpandedViewModel();
            await SignedOutUserViewModel.Initialize();

            if (IsOnline)
            {
                SetupSupportViewModels();
                SetupMessagesAndEvents();
            }
            else
            {
                OfflineViewModel = new OfflineViewModel();
            }

            if (IsOnline)
            {
                AddLoadingIndicatorToListData();
                // The loading indicator added just before this is replaced when PopulateListData
                // clears and refills ListItems at the end of the load.
                await LoadData(true);
            }
            else
            {
                PopulateListData();
            }

            // Set only after the load, so Refresh, which requires IsInitialized, cannot start a
            // second load during initialization. Analytics are tracked once the page state is
            // final.
            IsInitialized = true;
            IsBusy = false;
            RaiseAllPropertiesChanged();
            TrackAnalytics();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            throw;
        }
    }

    private void SetupMessagesAndEvents()
    {
        // Dropped first, so a second Initialize without a Stop in between does not subscribe twice.
        WeakReferenceMessenger.Default.UnregisterAll(this);
        Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
        Account.Instance.LoginStateChanged += Instance_LoginStateChanged;
        WeakReferenceMessenger.Default.Register<RefreshMessage>(this, OnRefreshMessage);
        WeakReferenceMessenger.Default.Register<RewardRedeemedMessage>(this, OnRewardRedeemed);
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
        WeakReferenceMessenger.Default.Register<TicketPurchasedMessage>(this, OnTicketPurchased);
        WeakReferenceMessenger.Default.Register<TicketUpdatedMessage>(this, OnTicketUpdated);
        // A dismissal that keeps the hot movie panel does nothing. Otherwise the panel no longer
        // blocks the others, so a loading indicator is shown and a full load runs.
        WeakReferenceMessenger.Default.Register<HotMovieDismissedMessage>(this, async (recipient, msg) =>
        {
            if (!msg.RetainHotMoviePanelFlag)
            {
                AddLoadingIndicatorToListData();
                await LoadData();
            }
        });
        WeakReferenceMessenger.Default.Register<LocationUpdatedMessage>(this, async (receipient, locationUpdateMessage) =>
        {
            await OnLocationUpdated(locationUpdateMessage);
        });
        WeakReferenceMessenger.Default.Register<ZipCodeEntryMessage>(this, OnZipCodeSelected);
    }

    /// <summary>
    /// Creates a fresh instance of every online panel view model, replacing any earlier ones, and
    /// passes TryAgainCommand to the panels that can fail. Their retry then reloads only failed
    /// panels through ReloadData. It runs from Initialize when online, and from LoadDataHelper when
    /// HomeLocationDisplayViewModel is still null, as happens when the page was initialized
    /// offline.
    /// </summary>
    private void SetupSupportViewModels()
    {
        HomeLocationDisplayViewModel = new HomeLocationDisplayViewModel();

        RewardProgressBarViewModel = ServiceHelper.GetService<RewardProgressBarViewModel>();
        RewardProgressBarViewModel.ShowCTA = true;
        RaisePropertyChanged(nameof(ShowRewardProgressView));

        
        // Invalid payment view model
        if (Account.Instance.HasInvalidPayment)
        {
            // Created only when the account already has an invalid payment at setup time.
            // ShowFailedPaymentView also requires this view model, so the panel can only appear
            // after setup has run with the payment already invalid.
            FailedSubscriptionsPaymentVM = new FailedSubscriptionPaymentViewModel();
        }

        HomePromoAdViewModel = new HomePromoAdViewModel();
        FeaturedMoviesViewModel = new FeaturedMoviesViewModel(MobileApp.Instance.SelectedTheater, TryAgainCommand, true);
        FeaturedRewardsScrollerViewModel = new FeaturedRewardsScrollerViewModel(TryAgainCommand);
        HomeFavoriteTheatersViewModel = new HomeFavoriteTheatersViewModel();
        HomeFavoriteTheatersViewModel.PropertyChanged += HomeFavoriteTheatersViewModel_PropertyChanged;
        // OnLocationUpdated skips re-initializing this panel for location updates whose calling
        // context is the type handed to the panel here.
        LocateSearchTheatersViewModel = new LocateSearchTheatersViewModel(5, LocateSearchTheaterMode.SearchNearByTheaters, GetType());
        LocateSearchTheatersViewModel.SetTryAgainCommand(TryAgainCommand);
        
        //Bulletin page ViewModel
        BulletinVM = new BulletinViewModel(TryAgainCommand);
        
        GoNowViewModel = new GoNowViewModel(TryAgainCommand);

        // M.C.P View Model - it just passes styling, though, so no tryagain command.
        TalvabexPlatinumGradientViewModel = new TalvabexPlatinumGradientViewModel();

        UpsellSIATViewModel = new UpsellSIATViewModel();
        HotMovieViewModel = new HotMovieViewModel();
        RecommendedMoviesViewModel = new RecommendedMoviesViewModel();

        PushNotificationPromptViewModel = new PushNotificationPromptViewModel();
        DismissiblePushNotificationPromptViewModel = new DismissiblePushNotificationPromptViewModel(ServiceHelper.GetService<IPushNotificationHelper>());
    }

    /// <summary>
    /// The work is posted to the main thread without being awaited, so the messenger call returns
    /// immediately. A push-notification setting change only re-initializes the two prompt view
    /// models and rebuilds the list from current state, with no network load. Any other flag asks
    /// for a full load through Refresh.
    /// </summary>
    private void OnRefreshMessage(object recipient, RefreshMessage message)
    {
        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            if (message.RefreshFlag == RefreshFlag.PushNotificationSettingChanged)
            {
                if (PushNotificationPromptViewModel != null)
                {
                    await PushNotificationPromptViewModel.Initialize();
                }

                if (DismissiblePushNotificationPromptViewModel != null)
                {
                    await DismissiblePushNotificationPromptViewModel.Initialize();
                }

                PopulateListData();
            }
            else
            {
                // Setting the flag before calling Refresh keeps a request that arrives while busy
                // or before initialization instead of dropping it.
                RefreshNeeded = true;
                await Refresh();
            }
        });
    }

    /// <summary>
    /// This is an async void handler, so failures are logged here rather than propagated. The
    /// account summary is refreshed first, so the pull refresh that follows evaluates panels such
    /// as upsell against the updated ticket count.
    /// </summary>
    private async void OnTicketUpdated(object r, TicketUpdatedMessage message)
    {
        try
        {
            await Account.Instance.RefreshAccountSummary(false);
            await PullRefresh();

        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// When the purchase is for the movie in the hot movie panel, that panel is dismissed before
    /// the full load. While it is showing, LoadDataHelper skips every other panel.
    /// </summary>
    private async void OnTicketPurchased(object r, TicketPurchasedMessage param)
    {
        try
        {
            if (HotMovieViewModel != null && param.MovieId == HotMovieViewModel.LanrovoId)
            {
                HotMovieViewModel.DismissHotMovie();
            }

            await LoadData();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Only the resume event is handled, and on it both push prompts re-check whether their cards
    /// should be visible. Other lifecycle events are ignored.
    /// </summary>
    private void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        try
        {
            if (message.EventThatHappened == AppLifeCycleEvent.OnResume)
            {
                PushNotificationPromptViewModel?.RefreshCardVisibility();
                DismissiblePushNotificationPromptViewModel?.RefreshCardVisibility();
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// Runs a full load only when a refresh was requested, nothing is marked busy and
    /// initialization has finished. RefreshNeeded is cleared after the load, so when a condition
    /// fails it stays set. For example, a refresh message that arrives during Initialize leaves it
    /// true and loads nothing.
    /// </summary>
    private async Task Refresh()
    {
        if ((RefreshNeeded) && (!IsBusy) && IsInitialized)
        {
            await LoadData();
            RefreshNeeded = false;
        }
    }

    /// <summary>
    /// Online, the hot movie panel is dismissed first so the pull brings back the regular panels,
    /// then a full load runs. Offline, the offline panel's retry runs instead. IsPullRefreshing is
    /// reset in finally, so the pull indicator stops even when the _isLoading guard skips the load
    /// or something throws.
    /// </summary>
    private async Task PullRefresh()
    {
        try
        {
            if (IsOnline)
            {
                HotMovieViewModel?.DismissHotMovie();
                await LoadData();
            }
            else
            {
                OfflineViewModel?.TryAgainCommand.Execute(null);
            }
        }
        finally
        {
            IsPullRefreshing = false;
        }
    }

    /// <summary>
    /// Central load path. With shouldLoadAll true every enabled panel loads; with false (from
    /// ReloadData) only panels whose ShowTryAgain is set reload, for example just GoNowViewModel
    /// when it alone failed. The order is: refresh decision flags, check dynamic ordering, update
    /// the dashboard, load panels, rebuild the list. Reward progress, signed-out tickets and
    /// recommended movies are awaited one after another, while the other panel loads are collected
    /// and awaited together.
    /// </summary>
    private async Task LoadDataHelper(bool shouldLoadAll, bool registerGeofence, DevicePlatform device)
    {
        if (_isLoading)
        {
            return;
        }
        _isLoading = true;
        try
        {
            IsBusy = true;
            ShowTryAgain = false;
            // Flags are refreshed before any Show* check below, because ShowPromoAdView,
            // ShowFeaturedMoviesView and others read the Decision flags set here.
            SetOptimizelyFeatureFlags();
            // DynamicHomeOrder is updated here so that PopulateListData, at the end of this load,
            // chooses its panel order from the current answer.
            await SetDaysTimeWindowOrderPanel();

            var tasks = new List<Task>();

            if (AccountDashboardViewModel != null)
            {
                // IsPullRefreshing is passed to the dashboard update. ShowDashboard is raised
                // afterwards because it reads the dashboard's own ShowDashboard, which the update
                // may change.
                await AccountDashboardViewModel.RequestUpdate(IsPullRefreshing);

                OnPropertyChanged(nameof(ShowDashboard));
            }
            // delay a bit to let the constraints update and resize the tiles before the load starts
            await Task.Delay(100);

            if (IsOnline)
            {
                // A null location display means the support view models were never created, as
                // when Initialize ran offline and the app has since come online. They and the
                // message subscriptions are set up before any panel is touched.
                if (HomeLocationDisplayViewModel == null)
                {
                    SetupSupportViewModels();
                    SetupMessagesAndEvents();
                }

                if (ShowHotMovieView)
                {
                    await HotMovieViewModel.LoadData();
                }
                // While the hot movie panel is showing, none of the other panels load, and
                // PopulateListData will show the hot movie alone.
                if (!HotMovieViewModel.ShowHotMoviePanel)
                {
                    // Loaded inline rather than through the task list. ReadyToAnimate is dropped
                    // first and restored in finally, which gives the bar a false-to-true change
                    // once the load ends.
                    if ((shouldLoadAll || RewardProgressBarViewModel.ShowTryAgain) && Account.Instance?.AccountSummary != null && ShowRewardProgressView)
                    {
                        RewardProgressBarViewModel.ReadyToAnimate = false;
                        await RewardProgressBarViewModel.LoadData(Account.Instance.AccountSummary.LoyaltyPoints, true);
                    }

                    // Recommended data is preloaded under the same condition that later adds
                    // FeaturedMoviesViewModel.LoadData to the task list.
                    if (shouldLoadAll || FeaturedMoviesViewModel.ShowTryAgain)
                    {
                        if (ShowFeaturedMoviesView)
                        {
                            FeaturedMoviesViewModel?.PreLoadRecommendedMoviesData();
                        }
                    }

                    if (shouldLoadAll || BulletinVM.ShowTryAgain)
                    {
                        if (ShowBulletinView)
                        {
                            tasks.Add(BulletinVM?.LoadData());
                        }
                    }

                    if (shouldLoadAll || HomePromoAdViewModel.ShowTryAgain)
                    {
                        if (ShowPromoAdView)
                        {
                            tasks.Add(HomePromoAdViewModel?.GetMobileHomePromosAsync());
                        }
                    }

                    if (shouldLoadAll || FeaturedMoviesViewModel.ShowTryAgain)
                    {
                        if (ShowFeaturedMoviesView)
                        {
                            tasks.Add(FeaturedMoviesViewModel?.LoadData());
                        }
                    }

                    if (shouldLoadAll || GoNowViewModel.ShowTryAgain)
                    {
                        // Go Now also needs a selected theater; without one it is skipped even on
                        // a full load.
                        if (GoNowViewModel.IsTheaterSelected && ShowGoNowView)
                        {
                            tasks.Add(GoNowViewModel?.LoadGoNowData());
                        }
                    }

                    if (shouldLoadAll || FeaturedRewardsScrollerViewModel.ShowTryAgain)
                    {
                        if (ShowFeaturedRewardsScrollerView)
                        {
                            tasks.Add(FeaturedRewardsScrollerViewModel?.LoadData());
                        }
                    }

                    if (shouldLoadAll || UpsellSIATViewModel.ShowTryAgain)
                    {
                        if (ShowUpsellSIATView)
                        {
                            tasks.Add(UpsellSIATViewModel?.LoadData());
                        }
                    }

                    // Both push prompts are initialized on every full load, whatever the app
                    // settings. Whether they appear is decided later from their ShowPrompt.
                    if (shouldLoadAll || PushNotificationPromptViewModel.ShowTryAgain)
                    {
                        tasks.Add(PushNotificationPromptViewModel?.Initialize());
                    }

                    if (shouldLoadAll || DismissiblePushNotificationPromptViewModel.ShowTryAgain)
                    {
                        tasks.Add(DismissiblePushNotificationPromptViewModel?.Initialize());
                    }

                    // Favorites decide between the two theater panels. With at least one favorite,
                    // the locate panel is hidden and favorites load; with none, or no favorites
                    // list, the locate panel loads and is shown. On a retry-only load with no
                    // favorites and no locate error, ShowLocateSearchTheater keeps its previous
                    // value.
                    if (Account.Instance?.Favorites?.Count > 0)
                    {
                        ShowLocateSearchTheater = false;
                        if (shouldLoadAll || HomeFavoriteTheatersViewModel.ShowTryAgain)
                        {
                            tasks.Add(HomeFavoriteTheatersViewModel?.Initialize());
                        }
                    }
                    else
                    {
                        if (shouldLoadAll || LocateSearchTheatersViewModel.ShowTryAgain)
                        {
                            tasks.Add(LocateSearchTheatersViewModel?.Initialize());

                            ShowLocateSearchTheater = true;
                        }
                    }
                    if (!Account.Instance.IsLoggedIn && (shouldLoadAll || SignedOutUserViewModel.ShowTryAgain)) // load tickets purchased on mobile for logged out users
                    {
                        await (SignedOutUserViewModel?.LoadLocalTickets());
                    }

                    // The watch list view model is created on first need, and its list is reloaded
                    // here and again each time panels are placed.
                    if (ShowWatchListView)
                    {
                        if (HomeWatchListViewModel == null)
                        {
                            HomeWatchListViewModel = new HomeWatchListViewModel();
                        }

                        HomeWatchListViewModel?.LoadWatchList();
                    }


                    // Welcome to Movie Club Platinum pop up
                    if (IsMCPTier && !Settings.HasShownWelcomeToMCPlatiniumPopUp)
                    {
                        // The pop-up binds to this view model, which exposes the welcome title,
                        // description and the close and call-to-action commands. It is pushed only
                        // when no other pop-up is on the stack. Otherwise nothing is shown, and
                        // because the shown flag stays false the check repeats on the next load.
                        var WelcomePopUpPage = new WelcomeToMovieClubPlatinumPopUpPage()
                        {
                            BindingContext = this,
                            CloseWhenBackgroundIsClicked = true
                        };

                        // A background tap closes the pop-up without going through the close
                        // command, so this handler is what records that it was shown.
                        WelcomePopUpPage.BackgroundClicked += WelcomeToMcpPopUp_BackgroundClicked;

                        if (MopupService.Instance is not null && MopupService.Instance.PopupStack?.Count == 0)
                        {
                            await MopupService.Instance.PushAsync(WelcomePopUpPage);
                        }
                    }

                    // The customer scroller response is awaited before the new view model is
                    // built, so GetRecommendedMovies for the Home target reads the fresh data.
                    if (ShowRecommendedMoviesView)
                    {
                        // Check for Recommended Movie Response
                        await Account.Instance.GetCustomerMovieScroller();

                        //Recreate the viewmodel so it can be re-populated again with new response
                        RecommendedMoviesViewModel = new RecommendedMoviesViewModel();

                        RecommendedMoviesViewModel?.GetRecommendedMovies(TargetPage.Home);
                    }

                    if (ShowMCPView)
                    {
                        // A new instance replaces the old one on every load in which the platinum
                        // panel qualifies.
                        TalvabexPlatinumGradientViewModel = new TalvabexPlatinumGradientViewModel();
                    }

                    // Queued panel loads run concurrently and must all finish before the list is
                    // rebuilt. If one throws, the catch below handles it and the list is not
                    // rebuilt in this pass.
                    await Task.WhenAll(tasks.ToArray());

                    tasks = null;
                }

                // Runs even when the hot movie panel blocked the other loads, so after a
                // successful online load the list reflects current state. Offline, nothing is
                // rebuilt here.
                PopulateListData();
            }
        }
        catch (Exception ex)
        {
            // Errors from any step go to the base HandleException, and the finally block still
            // clears busy and loading state and re-raises every property.
            HandleException(ex);

        }
        finally
        {
            IsBusy = false;
            _isLoading = false;
            if (RewardProgressBarViewModel != null)
            {
                RewardProgressBarViewModel.ReadyToAnimate = true;
            }

            RaiseAllPropertiesChanged();
        }
    }

    /// <summary>
    /// Acts only while remote flags are enabled: it reads the home page toggles into the six
    /// Decision flags and fetches the panel sort order. When they are disabled, the flags and
    /// _sort_order keep their previous values.
    /// </summary>
    private void SetOptimizelyFeatureFlags()
    {
        if (MobileApp.Instance.Settings.EnableOptimizely)
        {
            var optimizelyFeatureFlags = OptimizelyService.GetHomePageFeatureToggles();

            DecisionFavoriteTheatersVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_FAVORITE_THEATERS_KEY];
            DecisionFavoriteMoviesVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_FEATURED_MOVIES_KEY];
            DecisionFeaturedRewardsVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_FEATURED_REWARDS_KEY];
            DecisionGoNowShowtimesVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_GO_NOW_SHOWTIME_KEY];
            DecisionHomePromoAdsVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_HOME_PROMO_ADS_KEY];
            DecisionWatchListVisible = optimizelyFeatureFlags[OptimizelyConstants.HFT_WATCH_LIST_KEY];
            _sort_order = OptimizelyService.GetHomeSortOder();
        }
    }

    /// <summary>
    /// Both pop-up handlers record the pop-up as shown before closing it. The call-to-action
    /// handler then opens the more-info address from app settings in the in-app web view.
    /// </summary>
    async Task MCPWelcomeMessageCloseHandler()
    {
        await CloseWelcomeMessagePopUp();
    }

    async Task MCPWelcomeMessageCTAHandler()
    {
        await CloseWelcomeMessagePopUp();

        // navigate to plans web page
        var param = new BasicWebViewModel.Parameters()
        {
            WebUrl = MobileApp.Instance.Settings.McpMoreInfoURL
        };

        await Navigate<BasicWebViewModel, BasicWebViewModel.Parameters>(param, true);
    }

    /// <summary>
    /// The persisted shown flag is set before popping, so it is recorded whether or not the pop
    /// completes.
    /// </summary>
    async Task CloseWelcomeMessagePopUp()
    {
        Settings.HasShownWelcomeToMCPlatiniumPopUp = true;
        await MopupService.Instance.PopAsync(animate: true);
    }

    /// <summary>
    /// Full load wrapped in a performance trace and start and end breadcrumbs. It always passes
    /// shouldLoadAll true, so every enabled panel reloads. When a load is already running, the
    /// trace measures only the immediate return.
    /// </summary>
    private async Task LoadData(bool registerGeofence = false)
    {
        var loadTimeHomeTabCustomTrace = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeHomeTab);

        MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "HomeViewModel.LoadData Start");
        await LoadDataHelper(true, registerGeofence, DeviceInfo.Platform);
        MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level5, "HomeViewModel.LoadData End");

        Performance.StopTrace(loadTimeHomeTabCustomTrace);
    }

    /// <summary>
    /// Used by TryAgainCommand. With shouldLoadAll false, only panels that report ShowTryAgain
    /// reload, alongside the steps LoadDataHelper always runs: the flags, the order check, the
    /// dashboard update and the list rebuild.
    /// </summary>
    private async Task ReloadData()
    {
        await LoadDataHelper(false, false, DeviceInfo.Platform);
    }

    /// <summary>
    /// Runs on the main thread after login or logout. The list is cleared before the full load so
    /// panels for the previous login state are not shown while it runs. ShowSignInView is raised
    /// again in finally so the sign-in view updates even when the load fails.
    /// </summary>
    private async Task LoginChangeUpdateAsync()
    {
        try
        {
            if (AccountDashboardViewModel != null && !AccountDashboardViewModel.IsInitialized)
            {
                await AccountDashboardViewModel.Initialize();
            }

            OnPropertyChanged(nameof(ShowDashboard));
            OnPropertyChanged(nameof(ShowSignInView));
            ListData.ListItems.Clear();
            await LoadDataHelper(true, false, DeviceInfo.Platform);

        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
        finally
        {
            RaisePropertyChanged(nameof(ShowSignInView));
        }
    }

    private readonly IMobileClient _mobileClient;

    /// <summary>
    /// Asks the backend, with the current local time, whether the dynamic panel order applies now,
    /// and stores the answer in DynamicHomeOrder. A null response or an exception leaves the
    /// previous value, and errors are logged so the load continues.
    /// </summary>
    private async Task SetDaysTimeWindowOrderPanel()
    {
        IsBusy = true;
        try
        {
            var daysTimeWindow = await _mobileClient.IsDynamicHomeOrder(DateTime.Now);
            if (daysTimeWindow is not null)
            {
                DynamicHomeOrder = daysTimeWindow.Data;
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
    /// Order used when DynamicHomeOrder is on and the dashboard is not showing tickets. Recommended
    /// movies come first, then bulletin, platinum, failed payment, upsell, Go Now, watch list,
    /// dismissible prompt, featured movies, promos, reward progress, featured rewards and
    /// favorites, with locate search and the push prompt last. It ignores _sort_order, and several
    /// panels also need their own content flag, such as ShowBulletin or ShowPromos.
    /// </summary>
    private void DisplayFirstOrderPanels()
    {
        // 2 - Recommended_Movies feature is in not in the feature toggle, so show it whenever
        // conditions are met
        if (ShowRecommendedMoviesView && RecommendedMoviesViewModel.ShowRecommendedMoviePanel)
        {
            _listViewModels.Add(RecommendedMoviesViewModel);
        }
        // 3 - Message Panel
        if (ShowBulletinView && BulletinVM.ShowBulletin)
        {
            _listViewModels.Add(BulletinVM);
        }
        // 4 - Talvabex Platinum Gradient View
        if (ShowMCPView)
        {
            _listViewModels.Add(TalvabexPlatinumGradientViewModel);
        }
        // 5 - invalid payment
        if (ShowFailedPaymentView)
        {
            _listViewModels.Add(FailedSubscriptionsPaymentVM);
        }
        // - 6 - Upsell SIAT
        if (ShowUpsellSIATView && UpsellSIATViewModel.ShowUpsellSiatPanel)
        {
            _listViewModels.Add(UpsellSIATViewModel);
        }
        // 7 - Go Now Showtimes
        if (ShowGoNowView)
        {
            _listViewModels.Add(GoNowViewModel);
        }
        // 8 - Watchlist - Special Scroller list similar to the mock
        if (ShowWatchListView)
        {
            if (HomeWatchListViewModel == null)
            {
                HomeWatchListViewModel = new HomeWatchListViewModel();
            }

            // LoadWatchList is called on every rebuild, not only during the load.
            HomeWatchListViewModel?.LoadWatchList();
            _listViewModels.Add(HomeWatchListViewModel);
        }
        //9 - Get Dismissable Notif Card regardless of enableOptimizely flag
        if (DismissiblePushNotificationPromptViewModel.ShowPrompt)
        {
            _listViewModels.Add(DismissiblePushNotificationPromptViewModel);
        }

        // 9a - Featured Movies
        if (ShowFeaturedMoviesView)
        {
            _listViewModels.Add(FeaturedMoviesViewModel);
        }
        // 10 - Home Promo
        if (ShowPromoAdView && HomePromoAdViewModel.ShowPromos)
        {
            _listViewModels.Add(HomePromoAdViewModel);
        }
        // 11 - Reward Progress
        if (ShowRewardProgressView && RewardProgressBarViewModel.ShowProgressRewards)
        {
            _listViewModels.Add(RewardProgressBarViewModel);
        }
        // 12 - Featured Rewards
        if (ShowFeaturedRewardsScrollerView && FeaturedRewardsScrollerViewModel.ShowFeaturedRewards)
        {
            _listViewModels.Add(FeaturedRewardsScrollerViewModel);
        }
        // 13 - Favorite Theaters
        if (HomeFavoriteTheatersViewModel.ShowFavorites && DecisionFavoriteTheatersVisible)
        {
            _listViewModels.Add(HomeFavoriteTheatersViewModel);
        }
        if (ShowLocateSearchTheater)
        {
            _listViewModels.Add(LocateSearchTheatersViewModel);
        }
        if (PushNotificationPromptViewModel != null && PushNotificationPromptViewModel.ShowPrompt)
        {
            _listViewModels.Add(PushNotificationPromptViewModel);
        }
    }

    /// <summary>
    /// Order used in every other case. Bulletin, platinum, failed payment and upsell always lead,
    /// and locate search and the push prompt always close. The middle comes from _sort_order when
    /// remote flags are enabled and the order is non-empty; otherwise it uses the fixed sequence
    /// below, where recommended movies follow Go Now rather than leading.
    /// </summary>
    private void DisplaySecondOrderPanels()
    {
        //Message Panel
        if (ShowBulletinView && BulletinVM.ShowBulletin)
        {
            _listViewModels.Add(BulletinVM);
        }
        //Talvabex Platinum Gradient View
        if (ShowMCPView)
        {
            _listViewModels.Add(TalvabexPlatinumGradientViewModel);
        }
        // invalid payment
        if (ShowFailedPaymentView)
        {
            _listViewModels.Add(FailedSubscriptionsPaymentVM);
        }
        // Upsell SIAT
        if (ShowUpsellSIATView && UpsellSIATViewModel.ShowUpsellSiatPanel)
        {
            _listViewModels.Add(UpsellSIATViewModel);
        }

        // A null or empty order, or remote flags switched off, falls back to the built-in order
        // rather than leaving the middle of the list empty.
        if (MobileApp.Instance.Settings.EnableOptimizely && _sort_order is not null && _sort_order.Count > 0)
        {
            DisplayInSortOrder();
        }
        else
        {
            if (ShowFeaturedMoviesView)
            {
                _listViewModels.Add(FeaturedMoviesViewModel);
            }

            if (ShowWatchListView)
            {
                if (HomeWatchListViewModel == null)
                {
                    HomeWatchListViewModel = new HomeWatchListViewModel();
                }


                HomeWatchListViewModel?.LoadWatchList();
                _listViewModels.Add(HomeWatchListViewModel);
            }

            if (DismissiblePushNotificationPromptViewModel.ShowPrompt)
            {
                _listViewModels.Add(DismissiblePushNotificationPromptViewModel);
            }

            //Go Now Showtimes
            if (ShowGoNowView)
            {
                _listViewModels.Add(GoNowViewModel);
            }

            if (ShowRecommendedMoviesView && RecommendedMoviesViewModel.ShowRecommendedMoviePanel)
            {
                _listViewModels.Add(RecommendedMoviesViewModel);
            }
            // Home Promo
            if (ShowPromoAdView && HomePromoAdViewModel.ShowPromos)
            {
                _listViewModels.Add(HomePromoAdViewModel);
            }
            // Reward Progress
            if (ShowRewardProgressView && RewardProgressBarViewModel.ShowProgressRewards)
            {
                _listViewModels.Add(RewardProgressBarViewModel);
            }
            // Featured Rewards
            if (ShowFeaturedRewardsScrollerView && FeaturedRewardsScrollerViewModel.ShowFeaturedRewards)
            {
                _listViewModels.Add(FeaturedRewardsScrollerViewModel);
            }

            // Favorite Theaters
            if (HomeFavoriteTheatersViewModel.ShowFavorites && DecisionFavoriteTheatersVisible)
            {
                _listViewModels.Add(HomeFavoriteTheatersViewModel);
            }


        }

        if (ShowLocateSearchTheater)
        {
            _listViewModels.Add(LocateSearchTheatersViewModel);
        }

        if (PushNotificationPromptViewModel != null && PushNotificationPromptViewModel.ShowPrompt)
        {
            _listViewModels.Add(PushNotificationPromptViewModel);
        }
    }
    /// <summary>
    /// Adds panels in exactly the order of _sort_order. A key listed twice adds its panel twice,
    /// and a key AddItem does not recognise adds nothing.
    /// </summary>
    private void DisplayInSortOrder()
    {
        foreach (string item in _sort_order)
        {
            AddItem(item);
        }
    }

    /// <summary>
    /// Maps one sort key to its panel using the same visibility checks as the fixed orders, and
    /// each early return just skips that panel. Matching is exact and case-sensitive, so
    /// "featured_movies" matches no case.
    /// </summary>
    private void AddItem(string item)
    {
        switch (item)
        {
            case "Featured_Movies":
                if (ShowFeaturedMoviesView == false)
                {
                    return;
                }

                _listViewModels.Add(FeaturedMoviesViewModel);
                break;
            case "Watch_List":
                if (ShowWatchListView == false)
                {
                    return;
                }

                if (HomeWatchListViewModel == null)
                {
                    HomeWatchListViewModel = new HomeWatchListViewModel();
                }

                HomeWatchListViewModel?.LoadWatchList();
                _listViewModels.Add(HomeWatchListViewModel);
                break;
            case "Dismissable_Push_Notifications_Prompt":
                if (DismissiblePushNotificationPromptViewModel.ShowPrompt == false)
                {
                    return;
                }

                _listViewModels.Add(DismissiblePushNotificationPromptViewModel);
                break;
            case "Go_Now_Showtimes":
                if (ShowGoNowView == false)
                {
                    return;
                }

                _listViewModels.Add(GoNowViewModel);
                break;
            case "Recommended_Movies":
                if (ShowRecommendedMoviesView == false || RecommendedMoviesViewModel.ShowRecommendedMoviePanel == false)
                {
                    return;
                }

                _listViewModels.Add(RecommendedMoviesViewModel);
                break;
            case "Home_Promos":
                if (ShowPromoAdView == false || HomePromoAdViewModel.ShowPromos == false)
                {
                    return;
                }

                _listViewModels.Add(HomePromoAdViewModel);
                break;
            case "Reward_Progress":
                if (ShowRewardProgressView == false || RewardProgressBarViewModel.ShowProgressRewards == false)
                {
                    return;
                }

                _listViewModels.Add(RewardProgressBarViewModel);
                break;
            case "Featured_Rewards":
                if (ShowFeaturedRewardsScrollerView == false || FeaturedRewardsScrollerViewModel.ShowFeaturedRewards == false)
                {
                    return;
                }

                _listViewModels.Add(FeaturedRewardsScrollerViewModel);
                break;
            // Favorites are checked positively here. The locate panel has no sort key and is
            // appended afterwards by DisplaySecondOrderPanels.
            case "Favorite_Theaters":
                if (HomeFavoriteTheatersViewModel.ShowFavorites == true && DecisionFavoriteTheatersVisible)
                {
                    _listViewModels.Add(HomeFavoriteTheatersViewModel);
                }
                break;
        }


    }
    /// <summary>
    /// Rebuilds the visible list from current state without loading anything. Online, a showing hot
    /// movie panel replaces every other panel. Otherwise the first order is used when
    /// DynamicHomeOrder is on and the dashboard is not displaying tickets, and the second order in
    /// every other case. Offline, the list holds only OfflineViewModel.
    /// </summary>
    private void PopulateListData()
    {
        try
        {
            IsBusy = true;
            _listViewModels.Clear();

            if (IsOnline)
            {
                if (HotMovieViewModel.ShowHotMoviePanel)
                {
                    _listViewModels.Add(HotMovieViewModel);
                }
                else
                {
                    if (DynamicHomeOrder && !AccountDashboardViewModel.DisplayYourTickets)
                    {
                        DisplayFirstOrderPanels();
                    }
                    else if (!DynamicHomeOrder || AccountDashboardViewModel.DisplayYourTickets)
                    {
                        DisplaySecondOrderPanels();
                    }
                }
            }
            else
            {
                _listViewModels.Add(OfflineViewModel);
            }

            // Nulls are dropped before copying, such as a panel view model that was never created,
            // and the panels are added to the cleared ListItems with an Add notification action.
            ListData.ListItems.Clear();
            _listViewModels.RemoveAll(vm => vm == null);
            RemoveLoadingIndicators(_listViewModels);
            ListData.ListItems.AddRange(_listViewModels, NotifyCollectionChangedAction.Add);

            if (RewardProgressBarViewModel != null)
            {
                RewardProgressBarViewModel.ReadyToAnimate = true;
            }
        }
        catch (Exception ex)
        {
            HandleException(ex);
        }
        finally
        {
            IsBusy = false;
            // IsPullRefreshing is also cleared here, so a rebuild without a load, as after a push
            // setting change, stops a pull indicator too.
            IsPullRefreshing = false;
        }
    }

    /// <summary>
    /// Only updates the location display and sets TheaterChanged for bindings; no panel data is
    /// reloaded here.
    /// </summary>
    private void OnSelectedTheaterChanged(object sender, SelectedTheaterChangedArgs e)
    {
        HomeLocationDisplayViewModel?.UpdateLocation();
        TheaterChanged = true;
    }

    /// <summary>
    /// The update is posted to the main thread and not waited on, so the catch inside the lambda is
    /// what logs any failure from LoginChangeUpdateAsync.
    /// </summary>
    private void Instance_LoginStateChanged(object sender, LoginStateChangedArgs e)
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                await LoginChangeUpdateAsync();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        });
    }

    /// <summary>
    /// A zip code entry only refreshes the location display.
    /// </summary>
    private void OnZipCodeSelected(object r, ZipCodeEntryMessage msg)
    {
        HomeLocationDisplayViewModel?.UpdateLocation();
    }

    /// <summary>
    /// Re-initializes the locate panel unless the update's calling context is this view model's
    /// type, the context given to that panel in SetupSupportViewModels. A null message counts as a
    /// different context. The location display is updated in both cases.
    /// </summary>
    private async Task OnLocationUpdated(LocationUpdatedMessage locationUpdatedMessage)
    {
        try
        {
            if (LocateSearchTheatersViewModel != null)
            {
                if (locationUpdatedMessage?.CallingContextType != GetType())
                {
                    await LocateSearchTheatersViewModel.Initialize();
                }
            }
            HomeLocationDisplayViewModel?.UpdateLocation();
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    /// <summary>
    /// Keeps the two theater panels exclusive when favorites change: losing favorites shows and
    /// initializes the locate panel, and gaining them hides it. The list itself is not rebuilt
    /// here, so placement changes take effect on the next PopulateListData.
    /// </summary>
    private async void HomeFavoriteTheatersViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "ShowFavorites")
        {
            if (!HomeFavoriteTheatersViewModel.ShowFavorites)
            {
                ShowLocateSearchTheater = true;
                await LocateSearchTheatersViewModel.Initialize();
            }
            else
            {
                ShowLocateSearchTheater = false;
            }
        }
    }

    /// <summary>
    /// After a redemption, featured rewards reload, then the progress bar reloads with the
    /// account's current loyalty points. ReadyToAnimate goes false and back to true after 100 ms,
    /// so the bar sees a fresh change for the new value.
    /// </summary>
    private async void OnRewardRedeemed(object r, RewardRedeemedMessage message)
    {
        try
        {
            await FeaturedRewardsScrollerViewModel?.LoadData();

            if (RewardProgressBarViewModel != null)
            {
                await RewardProgressBarViewModel?.LoadData(Account.Instance.AccountSummary.LoyaltyPoints, true);

                // Animate the changes in the progress bar.
                RewardProgressBarViewModel.ReadyToAnimate = false;
                await Task.Delay(100);
                RewardProgressBarViewModel.ReadyToAnimate = true;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }


    /// <summary>
    /// ShowCTA is reapplied on every appearance, matching the value set when the bar is created.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        if (RewardProgressBarViewModel != null)
        {
            RewardProgressBarViewModel.ShowCTA = true;
        }
    }


    private void WelcomeToMcpPopUp_BackgroundClicked(object sender, EventArgs e)
    {
        Settings.HasShownWelcomeToMCPlatiniumPopUp = true;
    }



    /// <summary>
    /// Conditional on DEBUG, so calls to it, including evaluation of their arguments, are removed
    /// from builds that lack that symbol.
    /// </summary>
    [Conditional("DEBUG")]
    private void TraceDebug(string message)
    {

        Tracer.TraceDebug(nameof(HomeViewModel), message);
    }

    public void GoToTag(string tag)
    {

    }

    /// <summary>
    /// Measures the Home screen, reports the membership status event and records the navigation
    /// click. The empty catch keeps an analytics failure from reaching Initialize, which calls this
    /// last.
    /// </summary>
    public void TrackAnalytics()
    {
        try
        {
            Analytics.MeasureScreen(AnalyticsScreenNames.Home);

            var membershipIdentifiedParams = new Dictionary<string, string>()
            {
                { AnalyticsMebershipIdentifiedParams.MembershipStatus, Account.Instance.CustomerAnalyticsType },
            };

            Analytics.MeasureEvent(AnalyticsEventIds.MembershipIdentified, membershipIdentifiedParams, true);

            TrackNavigationClick(AnalyticsScreenNames.Home);
        }
        catch { }
    }

    /// <summary>
    /// Prefers the selected theater when its id matches, and otherwise searches the favorite
    /// theaters by id. It returns null when neither holds the id or favorites are not loaded.
    /// </summary>
    private BasicTheater? GetTheaterItemViewModel(int theaterId)
    {
        if (MobileApp.Instance?.SelectedTheater != null && MobileApp.Instance?.SelectedTheater.Id == theaterId)
        {
            return MobileApp.Instance.SelectedTheater;
        }

        return HomeFavoriteTheatersViewModel?.FavoriteTheaters?.ToList().FirstOrDefault(x => x.Theater.Id == theaterId)?.Theater;
    }
}
