/*
 * Builds and runs the app's five-tab main screen. Each tab's root page is made by a view creator,
 * and what it shows depends on offline mode, login state and the selected theater. The constructor
 * shows a LoadingPage and subscribes to tab, account, theater and messenger events. Setting the
 * view model waits two seconds, then SetupTabs queues each tab onto the main thread through
 * SetTabPage, which keeps Children and the Tabs dictionary in step, and then processes pending
 * navigation. Changing tabs swaps each tab's icon between its active and inactive file and lazily
 * initializes the tab's view model. Stop undoes every subscription made by the constructor and
 * SetTabPage.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.Views;

public partial class MainPage : TalvabexTabbedNavPage<MainViewModel>
{
    private ITalvabexNavigationService _navigationService;
    private ITalvabexViewCreator _viewCreator;
    private Page _lastTabSelected;
    private Page _lastActivePage;

    /// <summary>
    /// Each icon property picks the light-theme file when _currTheme is Light and the other file
    /// otherwise, so all ten follow the single theme value captured when the page is built.
    /// </summary>
    private string HomeActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "home_active_32_1.png" : "home_active_32_2.png";
        }
    }

    private string HoneInActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "home_32_inactive_1.png" : "home_32_inactive_2.png";
        }
    }

    private string MoviesActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "movies_32_active_1.png" : "movies_32_active_2.png";
        }
    }

    private string MoviesInActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "movies_32_inactive_1.png" : "movies_32_inactive_2.png";
        }
    }

    private string TheatersActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "theater_32_active_1.png" : "ic_theater_32_active_2.png";
        }
    }

    private string TheatersInActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "theater_32_inactive_1.png" : "ic_theater_32_inactive_2.png";
        }
    }

    private string RewardsActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "rewards_32_active_1.png" : "reward_32_active_2.png";
        }
    }

    private string RewardsInActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "rewards_32_inactive_1.png" : "reward_32_inactive_2.png";
        }
    }

    private string MoreActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "more_32_active_1.png" : "more_32_active_2.png";
        }
    }

    private string MoreInActiveIcon
    {
        get
        {
            return _currTheme == AppTheme.Light ? "more_32_inactive_1.png" : "more_32_inactive_2.png";
        }
    }

    /// <summary>
    /// Holds the page currently shown for each tab; SetTabPage writes it together with Children, so
    /// the two agree on which page each tab holds.
    /// </summary>
    public Dictionary<MainPageTab, Page> Tabs { get; protected set; } = new Dictionary<MainPageTab, Page>();

    /// <summary>
    /// Computed once in the field initializer, so later theme changes do not alter icons chosen by
    /// this instance.
    /// </summary>
    private AppTheme _currTheme = (App.Current.SelectedTheme == AppTheme.Unspecified ? AppTheme.Light : App.Current.UserAppTheme);
    /// <summary>
    /// Adds only a blank child and sets no services or subscriptions.
    /// </summary>
    public MainPage()
    {
        Children.Add(new ContentPage());
    }
    public MainPage(ITalvabexNavigationService navigationService, ITalvabexViewCreator viewCreator)
    {
        InitializeComponent();
        _navigationService = navigationService;
        _viewCreator = viewCreator;

        // Placeholder shown until SetupTabs replaces it; it sits at index 0, so the tab whose enum
        // value is 0 overwrites it.
        Children.Add(new LoadingPage());

        CurrentPageChanged += MainPage_CurrentPageChanged;
        PageReselected += MainPage_PageReselected;
        Account.Instance.LoginStateChanged += LoginStateChanged;
        MobileApp.Instance.SelectedTheaterChanged += SelectedTheaterChanged;

        WeakReferenceMessenger.Default.Register<MainPageGoToTabMessage>(this, GoToTab);
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
    }
    private void GoToTab(object r, MainPageGoToTabMessage msg)
    {
        MainPageTab tab = msg.Tab;
        SetActiveTab(tab);
    }
    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.TrackThemeAction();
        // ContinueWith runs off the main thread, so pending navigation is posted back to it; it is
        // queued after the five tab updates that SetupTabs posted.
        SetupTabs().ContinueWith(setupTabsTask =>
        {
            try
            {
                if (setupTabsTask.IsCompletedSuccessfully)
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await ViewModel.ProcessPendingNavigation();
                    });
                }
                else if (setupTabsTask.IsFaulted)
                {
                    MobileApp.Instance.LogException(setupTabsTask.Exception);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        });
    }
    /// <summary>
    /// Mirrors the constructor: each subscription made there and in SetTabPage is removed here,
    /// since Account.Instance and MobileApp.Instance would otherwise keep references to this page's
    /// handlers.
    /// </summary>
    public override void Stop()
    {
        try
        {
            base.Stop();

            foreach (var item in Tabs)
            {
                var talvabexView = item.Value as ITalvabexView;

                if (talvabexView != null)
                {
                    _viewCreator.CleanupView(talvabexView);
                }

                UnSubscribeRoot_Appearing(item.Value);
            }

            CurrentPageChanged -= MainPage_CurrentPageChanged;
            PageReselected -= MainPage_PageReselected;
            Account.Instance.LoginStateChanged -= LoginStateChanged;
            MobileApp.Instance.SelectedTheaterChanged -= SelectedTheaterChanged;

            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    /// <summary>
    /// Returning true consumes the back press and moves to Home; false lets the platform handle it,
    /// which happens on Home or before Home exists.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        if (Tabs.Keys.Contains(MainPageTab.Home))
        {
            bool atHomeTab = CurrentPage == Tabs[MainPageTab.Home];

            if (!atHomeTab)
            {
                SetActiveTab(MainPageTab.Home);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any login change rebuilds Rewards, because its root depends on IsLoggedIn.
    /// </summary>
    private void LoginStateChanged(object sender, LoginStateChangedArgs e)
    {
        SetTabPage(MainPageTab.Rewards, CreateRewardsRoot());
    }

    /// <summary>
    /// All work is posted to the main thread because callers include the delayed SetupTabs task and
    /// singleton events.
    /// </summary>
    private void SetTabPage(MainPageTab tab, Page page)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            try
            {
                SetTabIcon(page);
                // Removing first keeps Root_Appearing from being attached twice if the same page
                // is passed again.
                UnSubscribeRoot_Appearing(page);
                page.Appearing += Root_Appearing;

                // The enum value is used as the index in Children. For example, with only the
                // LoadingPage present (Count 1), a tab worth 0 replaces it and a tab worth 1 is
                // appended at index 1, so new tabs must be set in ascending order to land at their
                // own index.
                int intTab = (int)tab;

                // Only an ITalvabexView child has its Appearing handler removed and its view
                // cleaned up before it is replaced. Any other child is simply overwritten.
                if (intTab < Children.Count && Children[intTab] is ITalvabexView talvabexView)
                {
                    UnSubscribeRoot_Appearing(Children[intTab]);
                    _viewCreator.CleanupView(talvabexView);
                }

                if (intTab < Children.Count) Children[intTab] = page; else Children.Add(page);
                Tabs[tab] = page;
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        });
    }

    private async Task SetupTabs()
    {
        //This timer is to give the app enough time to go to config and retrieve settings and content, if it hasnt' already happened at this point
        await Task.Delay(2000);

        SetTabPage(MainPageTab.Home, CreateHomeRoot());
        SetTabPage(MainPageTab.Movies, CreateMoviesRoot());
        SetTabPage(MainPageTab.Theaters, CreateTheatersRoot());
        SetTabPage(MainPageTab.Rewards, CreateRewardsRoot());
        SetTabPage(MainPageTab.More, CreateMoreRoot());
    }

    /// <summary>
    /// Title is also the key SetTabIcon uses to pick the icon, and AutomationId copies it for UI
    /// tests.
    /// </summary>
    public Page CreateHomeRoot()
    {
        var page = _viewCreator.CreatePage<HomeViewModel>();
        page.Title = "Home";
        page.AutomationId = page.Title;

        return page;
    }

    /// <summary>
    /// Copies the title of the root page that is appearing onto this page. Pages that are not
    /// TalvabexContentPage are ignored.
    /// </summary>
    private void Root_Appearing(object sender, EventArgs e)
    {
        try
        {
            TalvabexContentPage rootPage = sender as TalvabexContentPage;

            if (rootPage != null)
            {
                Title = rootPage.Title;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    private void UnSubscribeRoot_Appearing(Page page)
    {
        try
        {
            if (page != null)
            {
                page.Appearing -= Root_Appearing;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    /// <summary>
    /// Offline mode shows the shared offline page in place of the movie list, keeping the "Movies"
    /// title and icon.
    /// </summary>
    public Page CreateMoviesRoot()
    {
        Page page;

        if (MobileApp.Instance.Mode == MobileAppMode.Offline)
        {
            page = _viewCreator.CreatePage<OfflineViewModel>();
        }
        else
        {
            page = _viewCreator.CreatePage<MoviesViewModel>();
        }

        page.Title = "Movies";
        page.AutomationId = page.Title;

        return page;
    }

    /// <summary>
    /// With no selected theater the tab lists theaters (or the offline page) as "Theatres"; with
    /// one selected it shows that theater's home as "Theatre". SetTabIcon accepts both titles.
    /// </summary>
    public Page CreateTheatersRoot()
    {
        Page page;

        if (MobileApp.Instance.SelectedTheater == null)
        {
            if (MobileApp.Instance.Mode == MobileAppMode.Offline)
            {
                page = _viewCreator.CreatePage<OfflineViewModel>();
            }
            else
            {
                page = _viewCreator.CreatePage<TheatersViewModel>();
            }

            page.Title = "Theatres";
        }
        else
        {
            page = _viewCreator.CreatePage<TheaterHomeViewModel>();
            page.Title = "Theatre";
        }

        page.AutomationId = page.Title;

        return page;
    }

    /// <summary>
    /// Four outcomes: offline and logged in gives OfflineRewards, offline and logged out gives
    /// Offline, online and logged in gives MovieRewards, online and logged out gives
    /// MovieRewardsInfo.
    /// </summary>
    public Page CreateRewardsRoot()
    {
        Page page;

        if (MobileApp.Instance.Mode == MobileAppMode.Offline)
        {
            if (Account.Instance.IsLoggedIn)
            {
                page = _viewCreator.CreatePage<OfflineRewardsViewModel>();
            }
            else
            {
                page = _viewCreator.CreatePage<OfflineViewModel>();
            }
        }
        else if (Account.Instance.IsLoggedIn)
        {
            page = _viewCreator.CreatePage<MovieRewardsViewModel>();
        }
        else
        {
            page = _viewCreator.CreatePage<MovieRewardsInfoViewModel>();
        }

        page.Title = "Rewards";
        page.AutomationId = page.Title;

        return page;
    }

    public Page CreateMoreRoot()
    {
        Page page = _viewCreator.CreatePage<MoreViewModel>();
        page.Title = "More";
        page.AutomationId = page.Title;

        return page;
    }

    /// <summary>
    /// Before this runs, CurrentPage has already moved, so SetTabIcon on the previous page now
    /// finds it inactive and resets its icon, while the new page gets its active icon.
    /// </summary>
    private void MainPage_CurrentPageChanged(object sender, EventArgs e)
    {
        if (CurrentPage != null)
        {
            //Need to replace the icon for the last active page, ONLY IF it wasn't cleaned up
            if (_lastActivePage != null && Children.Contains(_lastActivePage))
            {
                SetTabIcon(_lastActivePage);
            }

            Title = CurrentPage.Title;
            SetTabIcon(CurrentPage);
            _lastActivePage = CurrentPage;

            if (CurrentPage == Tabs.GetValueOrDefault(MainPageTab.More))
            {
                // Records when the More tab was last opened in Settings.
                Settings.LastTimeMorePageSelected = DateTime.Now;
            }

            //This is to track the last time a tab was selected and when appropriate call Analytics
            var talvabexPage = CurrentPage as TalvabexContentPage;
            var tabViewModel = talvabexPage?.ViewModel as ITalvabexTabViewModel;

            if (tabViewModel != null)
            {
                //This allows lazy load on the tab before its first time being called
                if (!tabViewModel.IsInitialized)
                {
                    // Initialize runs only the first time a tab is shown, so a tab does no loading
                    // until the user visits it.
                    tabViewModel.Initialize();
                }

                tabViewModel.TrackAnalytics();
            }
        }
    }

    /// <summary>
    /// Tapping the tab that is already selected scrolls its page to the top when the page supports
    /// it.
    /// </summary>
    private void MainPage_PageReselected(object sender, EventArgs e)
    {
        if (CurrentPage is ITalvabexScrollableView scrollable) scrollable.ScrollToTop();
    }

    /// <summary>
    /// Matches on the page title, so a page with any title other than the five handled keeps its
    /// current icon. New pages set by SetTabPage are never CurrentPage yet, so they start with the
    /// inactive icon.
    /// </summary>
    private void SetTabIcon(Page page)
    {
        bool isActive = page == CurrentPage;

        switch (page.Title)
        {
            case "Home":
                page.IconImageSource = new FileImageSource() { File = isActive == true ? HomeActiveIcon : HoneInActiveIcon };
                break;
            case "Movies":
                page.IconImageSource = new FileImageSource() { File = isActive == true ? MoviesActiveIcon : MoviesInActiveIcon };
                break;
            case "Theatres":
            case "Theatre":
                page.IconImageSource = new FileImageSource() { File = isActive == true ? TheatersActiveIcon : TheatersInActiveIcon };
                break;
            case "Rewards":
                page.IconImageSource = new FileImageSource() { File = isActive == true ? RewardsActiveIcon : RewardsInActiveIcon };
                break;
            case "More":
                page.IconImageSource = new FileImageSource() { File = isActive == true ? MoreActiveIcon : MoreInActiveIcon };
                break;
        }
    }

    /// <summary>
    /// The bound check treats the enum value as an index into the tabs: with five tabs, values 0 to
    /// 4 pass. Before any tab is set, Count is 0 and the call does nothing.
    /// </summary>
    public void SetActiveTab(MainPageTab tab, string tag = null)
    {
        if (Tabs?.Count > 0 && (int)tab <= Tabs.Count - 1)
        {
            var page = Tabs[tab];

            if (page != null)
            {
                //If we are already on the page we don't want to set again that will recreate the view
                if (CurrentPage != page)
                {
                    CurrentPage = page;
                }

                // The tag is handed to the tab's view model after switching, so a caller can both
                // select a tab and move within it.
                if (!string.IsNullOrEmpty(tag))
                {
                    var view = CurrentPage as ITalvabexView;
                    var viewModel = view?.ViewModel as ITalvabexTabViewModel;

                    //If the view and viewmodel cant be found that means a view was cleanup away and gets recreated when changing the tab
                    if (viewModel != null)
                    {
                        viewModel.GoToTag(tag);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The Theaters tab is rebuilt only while it holds a TheatersPage. The app then switches to
    /// that tab only when the root navigation stack has fewer than two pages, so a pushed page is
    /// not left behind.
    /// </summary>
    private void SelectedTheaterChanged(object sender, SelectedTheaterChangedArgs e)
    {
        if (Tabs[MainPageTab.Theaters] is TheatersPage)
        {
            SetTabPage(MainPageTab.Theaters, CreateTheatersRoot());
        }
        if (Application.Current.MainPage.Navigation.NavigationStack.Count < 2)
        {
            SetActiveTab(MainPageTab.Theaters);
        }
    }

    private void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        switch (message.EventThatHappened)
        {
        }
    }
}
