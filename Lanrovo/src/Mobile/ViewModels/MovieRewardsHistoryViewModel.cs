/*
 * Hosts the points and credit histories as two tabs. Prepare stores which panel should open first.
 * Initialize then creates both child view models and adds them to TabViewModels, points first and
 * then credits. It initializes each in turn and selects the starting tab. Pull-to-refresh reloads
 * points first, then credits.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsHistoryViewModel : TalvabexTabbedViewModel<MovieRewardsHistoryViewModel.MovieRewardsHistoryViewModelParameters>
{
    /// <summary>
    /// Set in Prepare and read by SelectDefaultTab at the end of Initialize, so Prepare must run
    /// first for it to take effect.
    /// </summary>
    public DefaultPanel DefaultPanel { set; get; }
    
    [ObservableProperty]
    MovieRewardsHistoryPointsViewModel _movieRewardsHistoryPointsViewModel;

    [ObservableProperty]
    MovieRewardsHistoryCreditViewModel _movieRewardsHistoryCreditViewModel;

    [RelayCommand]
    public async Task PullRefresh()
    {
        try
        {
            IsPullRefreshing = true;
            // Needs Initialize to have run, because both child view models are created there.
            await MovieRewardsHistoryPointsViewModel.RefreshPointsHistory();
            await MovieRewardsHistoryCreditViewModel.RefreshCreditHistory();
        }
        finally
        {
            // Cleared on the main thread, and cleared even when a refresh throws, so the refresh
            // indicator is always released.
            MainThread.BeginInvokeOnMainThread(() => IsPullRefreshing = false);
        }
    }

    public MovieRewardsHistoryViewModel()
    {
        Title = "Movie Rewards History";
        InAppMessagePageName = "MovieRewardsHistory";
    }

    public override void Prepare(MovieRewardsHistoryViewModelParameters parameters)
    {
        //This is just one of ways to Handle Parameters being passed and not set.
        if (parameters is not null)
        {
            DefaultPanel = parameters.DefaultPanel;
        }
    }

    public override async Task Initialize()
    {
        try
        {
            // Reset so that bindings see the page as not ready while the tabs are rebuilt.
            IsInitialized = false;
            await base.Initialize();
            IsBusy = true;

            MovieRewardsHistoryPointsViewModel = new MovieRewardsHistoryPointsViewModel(true);
            MovieRewardsHistoryCreditViewModel = new MovieRewardsHistoryCreditViewModel(true);

            // Tab index follows the order of adding: points is 0 and credits is 1, which
            // SelectDefaultTab relies on.
            TabViewModels.Add(MovieRewardsHistoryPointsViewModel);
            TabViewModels.Add(MovieRewardsHistoryCreditViewModel);
            RaisePropertyChanged(nameof(TabViewModels));

            // Awaited one after the other, so credit loading starts only after points loading has
            // finished.
            await MovieRewardsHistoryPointsViewModel.Initialize();
            await MovieRewardsHistoryCreditViewModel.Initialize();

            SelectDefaultTab();

            IsInitialized = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    public void SelectDefaultTab()
    {
        switch (DefaultPanel)
        {
            case DefaultPanel.Points:
                SelectedTab = 0;
                break;
            case DefaultPanel.Credits:
                SelectedTab = 1;
                break;
            // Any other value falls back to points, including the enum default when Prepare
            // received null.
            default:
                SelectedTab = 0;
                break;
        }
    }

    public class MovieRewardsHistoryViewModelParameters
    {
        public DefaultPanel DefaultPanel;

        public MovieRewardsHistoryViewModelParameters(DefaultPanel defaultPanel)
        {
            DefaultPanel = defaultPanel;
        }
    }
}
