/*
 * Builds the Movie Rewards tab as an ordered list of child panel view models. Initialize resolves
 * the dashboard, loyalty, subscription and progress-bar view models, registers messenger handlers
 * and then runs the first LoadData. LoadDataHelper refreshes the data sources. PopulateListData
 * then picks panels from account status and subscription state, stages them in _listViewModels and
 * copies them into ListData on the main thread. Most panels are stopped before being replaced and
 * again in Stop. _isLoading, _refreshNeeded, IsBusy and IsInitialized decide whether a requested
 * reload runs or is dropped.
 */
using System.Diagnostics;
using System.Windows.Input;

using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Maui.ApplicationModel;

using Mopups.Interfaces;
using Mopups.Pages;
using Mopups.Services;

using OptimizelySDK.Entity;

using ZXing.Common;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsViewModel : TalvabexViewModel, ITalvabexTabViewModel
{
    /// <summary>
    /// Null-checked before every use, so a null injection only skips the viewed-event tracking.
    /// </summary>
    private readonly Services.Iterable.IIterable _iterable;

    /// <summary>
    /// Set by the messenger handlers; Refresh reloads only while this is true and clears it once
    /// the load finishes.
    /// </summary>
    private bool _refreshNeeded;

    /// <summary>
    /// Panel view models are rebuilt on each PopulateListData, with any previous instance stopped
    /// first; Stop stops them again on teardown.
    /// </summary>
    private ForcedPauseViewModel? _forcedPauseViewModel;
    private ReactivateMembershipViewModel? _reactivateMembershipViewModel;
    private SubscriptionCreditInfoViewModel? _creditInfoViewModel;
    private LoyaltyRewardTemplateViewModel? _allAvailableRewards;
    private LoyaltyRewardTemplateViewModel? _yourRewardsViewModel;
    private MovieRewardsFAQViewModel? _faqViewModel;
    private InformationViewModel? _informationViewModel;
    private UpgradeBenefitsViewModel? _upgradeBenefitsViewModel;
    private FailedSubscriptionPaymentViewModel? _failedSubscriptionPaymentViewModel;
    private MovieRewardsPausePendingViewModel? _pausePendingViewModel;
    private MovieRewardsPausedViewModel? _pausedViewModel;
    private TryAgainViewModel? _tryAgainViewModel;
    private BulletinViewModel? _customerBulletinViewModel;

    /// <summary>
    /// Created only when ShowTierProgress or ShowTierWelcome is true and the subscription data
    /// carries a tier or a welcome message.
    /// </summary>
    private MovieRewardsTierProgressViewModel? _tierProgressViewModel;
    private MovieRewardsTierWelcomeViewModel? _tierWelcomeViewModel;

    /// <summary>
    /// Created once in Initialize and added to every rebuilt list. Neither PopulateListData nor
    /// Stop stops it.
    /// </summary>
    private MovieRewardsMYMLauncherViewModel? _mymLauncherViewModel;
    private QuickLinksViewModel? _quickLinksViewModel;
    /// <summary>
    /// Re-entrancy guard for LoadDataHelper. A call made while a load runs returns at once and is
    /// not queued.
    /// </summary>
    private bool _isLoading;

    /// <summary>
    /// Cleared at the start of every load and set again in its finally block, so the push prompt
    /// panel shows only after a load ends.
    /// </summary>
    [ObservableProperty]
    private bool _showPushNotificationPanel;
    [ObservableProperty]
    private AccountDashboardViewModel _accountDashboardViewModel;

    private const string InlineErrorTitle = "Loading Error";
    private const string InlineErrorMsg = "There was an error loading Movie Rewards Data";

    private LoyaltyMainMiniViewModel? _loyaltyMainMiniViewModel;

    /// <summary>
    /// Staging list: panels are collected here off the UI thread and copied into ListData in one
    /// batch on the main thread.
    /// </summary>
    private List<object> _listViewModels = new List<object>();

    /// <summary>
    /// Replacing the bar view model raises a change for ShowRewardProgressView, so the bound
    /// visibility re-evaluates.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowRewardProgressView))]
    private RewardProgressBarViewModel _rewardProgressBarViewModel;
    public bool ShowRewardProgressView
    {
        get
        {
            // With a null bar view model the ?. yields a null int?, and null > 0 is false, so the
            // view is hidden.
            return RewardProgressBarViewModel?.ProgressRewards.Count > 0;
        }
    }
    [ObservableProperty]
    private PushNotificationPromptViewModel _pushNotificationPromptViewModel;

    /// <summary>
    /// The conditional operator binds loosest, so the test is (!IsMCPEligible || IsMCPTier).
    /// Eligible but not in the tier gives true. Otherwise the result follows IsInMCPRequalify, or
    /// false when SubscriptionsMainVM is null.
    /// </summary>
    public bool ShowTierProgress
        => !IsMCPEligible || IsMCPTier
        ? SubscriptionsMainVM?.IsInMCPRequalify ?? false
        : true;

    /// <summary>
    /// Always false outside the MCP tier; inside it, it follows the subscription view model, and is
    /// false when that is null.
    /// </summary>
    public bool ShowTierWelcome
        => IsMCPTier
        ? SubscriptionsMainVM?.ShowTierWelcome ?? false
        : false;

    /// <summary>
    /// Resolved from the service container in Initialize and may be null. PopulateListData guards
    /// many uses with ?. checks.
    /// </summary>
    public SubscriptionsMainViewModel SubscriptionsMainVM { get; private set; }

    /// <summary>
    /// IsBusy starts true, so Refresh ignores messages until the first load's finally block clears
    /// it.
    /// </summary>
    public MovieRewardsViewModel(Services.Iterable.IIterable iterable)
    {
        ListData = new ListViewModel();
        this._iterable = iterable;

        // RefreshCommand runs the full LoadData. TryAgainCommand runs the partial ReloadData and
        // is passed to child panels so their retry buttons reload only the failed sources.
        RefreshCommand = SetupAsyncCommand(LoadData, CommandCoordinatorScope: CommandCoordinatorScope.ViewModel);

        TryAgainCommand = SetupAsyncCommand(ReloadData, CommandCoordinatorScope: CommandCoordinatorScope.ViewModel);

        Title = "Movie Rewards";

        InAppMessagePageName = "Rewards";

        IsBusy = true;
    }

    public override void Stop()
    {
        // Unregistering first stops incoming messages from starting a reload while the child view
        // models are being stopped.
        WeakReferenceMessenger.Default.UnregisterAll(this);

        _loyaltyMainMiniViewModel?.Stop();

        _forcedPauseViewModel?.Stop();
        _reactivateMembershipViewModel?.Stop();
        _creditInfoViewModel?.Stop();
        _allAvailableRewards?.Stop();
        _yourRewardsViewModel?.Stop();
        _faqViewModel?.Stop();
        _informationViewModel?.Stop();
        _upgradeBenefitsViewModel?.Stop();
        _failedSubscriptionPaymentViewModel?.Stop();
        _pausePendingViewModel?.Stop();
        _pausedViewModel?.Stop();
        _tryAgainViewModel?.Stop();
        PushNotificationPromptViewModel?.Stop();
        _customerBulletinViewModel?.Stop();
        _tierProgressViewModel?.Stop();
        _tierWelcomeViewModel?.Stop();

        base.Stop();
    }

    #region Initialize
    public override async Task Initialize()
    {
        try
        {
            // Kept false during setup, so Refresh calls from messages are ignored until the first
            // LoadData has finished.
            IsInitialized = false;

            AccountDashboardViewModel = ServiceHelper.GetService<AccountDashboardViewModel>()!;
            // The null-forgiving operator only silences the compiler. A null result is logged as a
            // warning and setup continues.
            if (AccountDashboardViewModel == null)
            {
                MobileApp.Instance?.TraceWarn(nameof(MovieRewardsViewModel), "Could not resolve AccountDashboardViewModel.");
            }

            // Takes TryAgainCommand so its retry path runs the partial reload of this tab.
            _loyaltyMainMiniViewModel = new LoyaltyMainMiniViewModel(TryAgainCommand);

            await (_loyaltyMainMiniViewModel?.Initialize(false) ?? Task.CompletedTask);

            SubscriptionsMainVM = ServiceHelper.GetService<SubscriptionsMainViewModel>();
            // Initialized here only if not already done, so an instance initialized elsewhere is
            // reused as it is.
            if (SubscriptionsMainVM is not null && !SubscriptionsMainVM.IsInitialized)
            {
                await SubscriptionsMainVM.Initialize(false);
            }

            RewardProgressBarViewModel = ServiceHelper.GetService<RewardProgressBarViewModel>()!;

            // The call-to-action is hidden on this tab; OnAppearing applies the same setting
            // again.
            RewardProgressBarViewModel.ShowCTA = false;

            _mymLauncherViewModel = new MovieRewardsMYMLauncherViewModel();

            WeakReferenceMessenger.Default.Register<RefreshMessage>(this, async (r, msg) =>
            {
                // For a push-setting change the prompt is re-initialized before the reload. Every
                // RefreshMessage, whatever its flag, then marks a refresh as needed.
                if (msg.RefreshFlag == RefreshFlag.PushNotificationSettingChanged)
                {

                    if (PushNotificationPromptViewModel != null)
                    {
                        await PushNotificationPromptViewModel.Initialize();
                    }
                }

                _refreshNeeded = true;

                await Refresh();
            });

            WeakReferenceMessenger.Default.Register<RewardRedeemedMessage>(this, OnRewardRedeemed);

            WeakReferenceMessenger.Default.Register<TicketPurchasedMessage>(this, OnTicketPurchased);

            // Membership changes go through RefreshCommand, which skips the _refreshNeeded and
            // IsBusy checks that Refresh applies.
            WeakReferenceMessenger.Default.Register<SubscriptionMembershipChangedMessage>(this, OnMembershipChangedComplete);

            //this will setup subviewmodels processing
            await LoadData();

            // set initialized
            IsInitialized = true;

            if (_iterable != null)
            {
                // must be below line setting IsInitialized
                _ = await _iterable.TrackMovieRewardsViewedEventAsync();
            }

            TrackTealiumPageEvents();
        }
        catch (Exception e)
        {
            // Any failure is logged and swallowed. If it happens before IsInitialized is set,
            // Refresh keeps ignoring messages afterward.
            MobileApp.Instance?.LogException(e);
        }
    }
    #endregion

    /// <summary>
    /// If a load is already running, Refresh skips. The flag stays set and the reload waits for a
    /// later Refresh call.
    /// </summary>
    private async void OnTicketPurchased(object r, TicketPurchasedMessage msg)
    {
        _refreshNeeded = true;

        await Refresh();
    }

    private async void OnRewardRedeemed(object r, RewardRedeemedMessage message)
    {
        _refreshNeeded = true;

        await Refresh();
    }

    public async Task Refresh()
    {
        // Example: a message arrives while IsBusy is true, so nothing runs and _refreshNeeded
        // stays true. The next message or Refresh call after the load then reloads.
        if (_refreshNeeded && !IsBusy && IsInitialized)
        {
            await LoadData();
            _refreshNeeded = false;
        }
    }

    public void OnMembershipChangedComplete(object r, SubscriptionMembershipChangedMessage msg)
    {
        // A full reload even while busy; if a load is in progress, the _isLoading guard in
        // LoadDataHelper drops this one.
        RefreshCommand.Execute(null);
    }

    public ICommand RefreshCommand { get; }

    /// <summary>
    /// Needs an account status. Hidden when paused with no passes left. Otherwise shown when passes
    /// are above zero, a membership exists or the dashboard shows try-again. Example: 0 passes and
    /// paused gives false; 2 passes and paused gives true.
    /// </summary>
    public bool ShowCreditsPanel =>
            Account.Instance.CustomerAcctStatus != null
            && !((AccountDashboardViewModel?.PassesAvailable ?? 0) <= 0
            && Account.Instance.CustomerAcctStatus.IsPaused)
            && ((AccountDashboardViewModel?.PassesAvailable ?? 0) > 0
            || Account.Instance.CustomerAcctStatus.HasSubscriptionMembership || this.AccountDashboardViewModel.ShowTryAgain);

    /// <summary>
    /// Full reload followed by viewed-event tracking. The finally block clears the pull-to-refresh
    /// spinner even when the load throws.
    /// </summary>
    [RelayCommand]
    public async Task PullRefresh()
    {
        try
        {
            await LoadData();

            if(_iterable != null)
                await _iterable.TrackMovieRewardsViewedEventAsync();
        }
        finally
        {
            IsPullRefreshing = false;
        }       
    }

    /// <summary>
    /// Wraps the full reload in a Firebase performance trace and breadcrumbs, so the timing covers
    /// LoadDataHelper and PopulateListData.
    /// </summary>
    private async Task LoadData()
    {
        var loadTimeRewardsTabCustomTrace = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeRewardsTab);

        MobileApp.Instance.LeaveBreadcrumb(Enums.BreadcrumbLevel.Level5, "MovieRewardsViewModel.LoadData Start");

        await LoadDataHelper(true);

        MobileApp.Instance.LeaveBreadcrumb(Enums.BreadcrumbLevel.Level5, "MovieRewardsViewModel.LoadData End");

        Performance.StopTrace(loadTimeRewardsTabCustomTrace);
    }

    /// <summary>
    /// Partial reload behind TryAgainCommand: only sources that report failure are fetched again.
    /// </summary>
    private async Task ReloadData()
    {
        await LoadDataHelper(false);
    }

    /// <summary>
    /// With shouldLoadAll true every source is fetched. With false, the progress bar loads only if
    /// it was never initialized, and the loyalty and subscription data only when their ShowTryAgain
    /// is set.
    /// </summary>
    private async Task LoadDataHelper(bool shouldLoadAll)
    {
        if (_isLoading)
        {
            return;
        }

        _isLoading = true;

        try
        {
            var stopwatch = Stopwatch.StartNew();

            IsBusy = true;

            ShowPushNotificationPanel = false;

            // Both lists are emptied before fetching so stale panels disappear. The inline loading
            // indicator is skipped on the pull-to-refresh path.
            ListData.ListItems.Clear();

            _listViewModels.Clear();

            if (!IsPullRefreshing)
            {
                AddLoadingIndicatorToListData();
            }

            await AccountDashboardViewModel.RequestUpdate(IsPullRefreshing);

            // Animation is held off while data changes and re-enabled in the finally block, so the
            // bar animates against the new points.
            RewardProgressBarViewModel.ReadyToAnimate = false;

            // Without an account summary there are no loyalty points to pass, so the progress bar
            // is left unchanged.
            if (Account.Instance.AccountSummary != null)
            {
                if (shouldLoadAll || !RewardProgressBarViewModel.IsInitialized)
                {
                    await RewardProgressBarViewModel.LoadData(Account.Instance.AccountSummary.LoyaltyPoints, true);
                }
            }

            if (shouldLoadAll || _loyaltyMainMiniViewModel.ShowTryAgain)
            {
                await _loyaltyMainMiniViewModel.GetData();
            }

            if (shouldLoadAll || SubscriptionsMainVM.ShowTryAgain)
            {
                await SubscriptionsMainVM.GetData();
            }

            stopwatch.Stop();

            await PopulateListData();
        }
        catch (Exception ex)
        {
            // Errors are reported only while logged in; failures after logout are dropped
            // silently.
            if (Account.Instance.IsLoggedIn)
            {
                HandleException(ex);
            }
        }
        finally
        {
            IsBusy = false;
            // Raising every property lets derived values such as ShowCreditsPanel,
            // ShowTierProgress and ShowRewardProgressView re-evaluate after the load.
            RaiseAllPropertiesChanged();
            RewardProgressBarViewModel.ReadyToAnimate = true;

            _isLoading = false;

            ShowPushNotificationPanel = true;
        }
    }

    /// <summary>
    /// The order of the Add calls sets the on-screen order: bulletin, tier panels, forced pause,
    /// payment and pause states, credits, reactivation, savings, featured rewards, upgrade,
    /// redeemed rewards, launcher, quick links, FAQ.
    /// </summary>
    private async Task PopulateListData()
    {
        try
        {
            var stopwatch = Stopwatch.StartNew();

            IsBusy = true;

            PushNotificationPromptViewModel?.Stop();
            // A fresh push prompt is built on every populate; it is initialized near the end,
            // after all panels are staged.
            PushNotificationPromptViewModel = new PushNotificationPromptViewModel();
            _listViewModels?.Clear();

            if (_listViewModels == null)
            {
                _listViewModels = new List<object>();
            }

            // A null status skips every panel that depends on payment, pause, reactivate, upgrade
            // or membership state.
            CustomerAccountStatus? customerAccountStatus = Account.Instance?.CustomerAcctStatus;

            // the bulletin will populate when Rewards loads so we are not caching them anywhere
            if (SubscriptionsMainVM?.CustomerBulletin != null)
            {
                // The bulletin is rebuilt from SubscriptionsMainVM on each populate rather than
                // kept between loads.
                _customerBulletinViewModel?.Stop();
                
                _customerBulletinViewModel = new BulletinViewModel(TryAgainCommand)
                {
                    TalvabexBulletin = SubscriptionsMainVM?.CustomerBulletin
                };

                _listViewModels.Add(_customerBulletinViewModel);
            }

            if(ShowTierProgress)
            {   
                if (SubscriptionsMainVM?.CurrentTier != null)
                {
                    _tierProgressViewModel?.Stop();
                    _tierProgressViewModel = new(SubscriptionsMainVM.CurrentTier);
                    _listViewModels.Add(_tierProgressViewModel); 
                }
            }

            if(ShowTierWelcome)
            {
                if (!string.IsNullOrEmpty(SubscriptionsMainVM?.CurrentTierWelcomeMessage))
                {
                    _tierWelcomeViewModel?.Stop();
                    _tierWelcomeViewModel = new(SubscriptionsMainVM?.CurrentTierWelcomeMessage);
                    _listViewModels.Add(_tierWelcomeViewModel);
                }   
            }
            
            if(SubscriptionsMainVM?.IsCourtesyActive == true 
               && !string.IsNullOrEmpty(SubscriptionsMainVM?.CourtesyActiveMessage))
            {
                _forcedPauseViewModel?.Stop();
                _forcedPauseViewModel = new ForcedPauseViewModel(SubscriptionsMainVM, false, true);
                _listViewModels.Add(_forcedPauseViewModel);

                ListData?.ListItems?.Add(_forcedPauseViewModel);                
            }

            if (customerAccountStatus is not null && customerAccountStatus.HasInvalidPayment) // User doesn't have up to date payment information
            {
                _failedSubscriptionPaymentViewModel?.Stop();
                _failedSubscriptionPaymentViewModel = new FailedSubscriptionPaymentViewModel();
                _listViewModels.Add(_failedSubscriptionPaymentViewModel);
            }

            if (customerAccountStatus is not null && customerAccountStatus.HasPendingPause)
            {
                //If user account currently in MCP Courtesy Period or MCP_NonPayment Period, hold off on showing the Pause Pending Mini Widget until TOLR sends that window/etc. 
                if (SubscriptionsMainVM?.IsCourtesyActive == false)
                {
                    _pausePendingViewModel?.Stop();
                    _pausePendingViewModel = new MovieRewardsPausePendingViewModel(customerAccountStatus, SubscriptionsMainVM.ResumeMembershipCommand);
                    _listViewModels.Add(_pausePendingViewModel);
                }
            }

            if (customerAccountStatus is not null && customerAccountStatus.IsPaused)
            {
                //If user account currently in MCP Courtesy Period or MCP_NonPayment Period, hold off on showing the Paused Mini Widget until TOLR sends that window/etc. 
                if (SubscriptionsMainVM?.IsCourtesyActive == false)
                {
                    _pausedViewModel?.Stop();
                    _pausedViewModel = new MovieRewardsPausedViewModel(SubscriptionsMainVM, customerAccountStatus);
                    _listViewModels.Add(_pausedViewModel);
                }
            }

            if (ShowCreditsPanel)
            {
                _creditInfoViewModel?.Stop();
                _creditInfoViewModel = new SubscriptionCreditInfoViewModel(SubscriptionsMainVM, TryAgainCommand);
                _listViewModels.Add(_creditInfoViewModel);
            }

            if (customerAccountStatus is not null && customerAccountStatus.CanReactivate)
            {
                _reactivateMembershipViewModel?.Stop();
                _reactivateMembershipViewModel = new ReactivateMembershipViewModel(SubscriptionsMainVM, TryAgainCommand);
                // The only panel initialized inline before it is staged, so its data is ready when
                // the list is shown.
                await _reactivateMembershipViewModel.Initialize();
                _listViewModels.Add(_reactivateMembershipViewModel);
            }

            // Savings info and the savings try-again panel are exclusive. The try-again panel
            // appears only when savings are not shown and the subscription data failed.
            if (customerAccountStatus != null && customerAccountStatus.HasSubscriptionMembership
                && SubscriptionsMainVM != null && SubscriptionsMainVM.ShowSavingsSection)
            {
                _informationViewModel?.Stop();
                _informationViewModel = new InformationViewModel(SubscriptionsMainVM.CumulativeSavingsHeaderText,
                    SubscriptionsMainVM.CumulativeSavingsDetailText);

                _listViewModels.Add(_informationViewModel);
            }
            else if (SubscriptionsMainVM != null && SubscriptionsMainVM.ShowTryAgain)
            {
                _tryAgainViewModel?.Stop();
                _tryAgainViewModel = new TryAgainViewModel(SubscriptionsMainVM, TryAgainCommand, "Your Savings", "Unable to download savings total");
                _listViewModels.Add(_tryAgainViewModel);
            }


            _allAvailableRewards?.Stop();
            // Featured and redeemed rewards are always added; they take their data from the
            // loyalty mini view model and retry through TryAgainCommand.
            _allAvailableRewards = new LoyaltyRewardTemplateViewModel(_loyaltyMainMiniViewModel, TryAgainCommand, LoyaltyRewardType.Featured);
            _listViewModels.Add(_allAvailableRewards);

            // Upgrade benefits are hidden while the subscription data is in a failed state, even
            // if the account can upgrade.
            if (SubscriptionsMainVM != null && !SubscriptionsMainVM.ShowTryAgain 
                && customerAccountStatus is not null 
                && customerAccountStatus.CanUpgrade)
            {
                _upgradeBenefitsViewModel?.Stop();
                _upgradeBenefitsViewModel = new UpgradeBenefitsViewModel(SubscriptionsMainVM, TryAgainCommand);
                _listViewModels.Add(_upgradeBenefitsViewModel);
            }

            _yourRewardsViewModel?.Stop();
            _yourRewardsViewModel = new LoyaltyRewardTemplateViewModel(_loyaltyMainMiniViewModel, TryAgainCommand, LoyaltyRewardType.Redeemed);
            _listViewModels.Add(_yourRewardsViewModel);

            _listViewModels.Add(_mymLauncherViewModel);

            _quickLinksViewModel?.Stop();
            _quickLinksViewModel = new QuickLinksViewModel();
            _listViewModels.Add(_quickLinksViewModel);

            _faqViewModel?.Stop();
            _faqViewModel = new MovieRewardsFAQViewModel();
            _listViewModels.Add(_faqViewModel);

            if (PushNotificationPromptViewModel is not null)
            {
                await PushNotificationPromptViewModel?.Initialize();
            }

            // The bound collection changes only on the main thread. This call is not awaited, so
            // the finally block may clear IsBusy before the list is swapped.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ListData?.ListItems?.Clear();

                RemoveLoadingIndicators(_listViewModels);

                ListData?.ListItems?.AddRange(_listViewModels);

            });

            stopwatch.Stop();
        }
        catch (Exception ex)
        {
            HandleException(ex);
        }
        finally
        {
            IsBusy = false;
            IsPullRefreshing = false;
        }
    }

    #region Debug Tracing
    [Conditional("DEBUG")]
    private void TraceDebugBanner(string banner)
    {
        var bannerMsg = "**********     " + banner.PadRight(55) + "**********";
        var bannerLine = new string('*', 80);
    }

    [Conditional("DEBUG")]
    private void TraceDebug(string message)
    {
        Tracer.TraceDebug(nameof(MovieRewardsViewModel), message);
    }
    #endregion

    public void TrackAnalytics()
    {
        // Analytics failures are swallowed so they cannot break the tab.
        try
        {
            Analytics.MeasureScreen(AnalyticsScreenNames.MovieRewards);
            TrackNavigationClick(AnalyticsScreenNames.MovieRewards);
        }
        catch { }
    }

    public void GoToTag(string tag)
    {
        //Intentionally left blank
    }


    /// <summary>
    /// Page appearing behavior used for setting focus or performing work
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        // Applied again each time the page appears, not only during Initialize.
        if (RewardProgressBarViewModel != null)
        {
            RewardProgressBarViewModel.ShowCTA = false;
        }
    }
}
