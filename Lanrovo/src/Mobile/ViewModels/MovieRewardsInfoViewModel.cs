/*
 * Builds the address of the rewards info web page for a web view, adding theme, customer and
 * selected-theatre query parameters. Initialize sets that address once and times the work with a
 * performance trace. Two commands close this view and go to the subscription signup or
 * registration screens when the app is online. When offline, they show an alert instead.
 * TrackAnalytics records a screen view and a navigation click.
 */
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsInfoViewModel : SubscriptionsBaseViewModel, ITalvabexTabViewModel
{
    [ObservableProperty]
    string _webViewUrl;

    /// <summary>
    /// Already ends in "?theme=N", so the query string is open before any other parameter is
    /// appended; the light theme gives theme=1.
    /// </summary>
    string BaseMovieRewardsInfoUrl => ServiceAddress + "/movie-rewards-info/mobile?" + GetThemeQueryParamString();

    /// <summary>
    /// The web pages take theme 1 for the light theme and 2 otherwise.
    /// </summary>
    static string GetThemeQueryParamString() => $"theme={(App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2)}";

    public MovieRewardsInfoViewModel()
    {
        Title = "Movie Rewards Info";
        
        AutoTrackTealiumPageView = true;
    }
    
    public override async Task Initialize()
    {
        await base.Initialize();
        
        // The trace covers only building the address and marking the view as initialized.
        var firebaseTrace = Performance.StartTrace(FirebasePerformanceCustomTrace.LoadTimeMovieRewardsInfo);
        WebViewUrl = GetMovieRewardsInfoUrlWithCustomerQueryStringParms();
        IsInitialized = true;
        Performance.StopTrace(firebaseTrace);
    }

    /// <summary>
    /// Matches regardless of letter case, but only when these exact parameters come last, in this
    /// order.
    /// </summary>
    public bool IsMovieClubSignupUrl(string url)
    {
        return url.EndsWith("/subscriptions/mobile?mode=SignUp&scancc=1", StringComparison.CurrentCultureIgnoreCase);
    }

    public string GetMovieRewardsInfoUrlWithCustomerQueryStringParms()
    {
        var url = BaseMovieRewardsInfoUrl;
        // True because the base address already holds "?" and the theme parameter; both helpers
        // receive it.
        var queryParamStarted = true;

        // Customer parameters are added only for a logged-in account, while the theatre parameter
        // is always appended.
        if (Account.Instance.IsLoggedIn)
        {
            url += GetCustomerDataQueryStringParms(Account.Instance.Customer.Id, queryParamStarted);
        }

        url += GetSelectedTheaterQueryStringParm(queryParamStarted);

        return url;
    }

    [RelayCommand]
    protected async Task ShowMovieClubSignup()
    {
        if (MobileApp.Instance.Mode == MobileAppMode.Online)
        {
            // This view is closed before the signup screen is opened.
            await Close();
            await Navigate<SubscriptionsSignupViewModel>(true);
        }
        else
        {
            ShowAlert("Offline", "You must be online to sign up.", "OK");
        }
    }

    [RelayCommand]
    protected async Task ShowRegister()
    {
        if (MobileApp.Instance.Mode == MobileAppMode.Online)
        {
            await Close();
            await Navigate<RegisterViewModel, RegisterViewModel.Parameters>(new RegisterViewModel.Parameters {RequestedBy = MustBeLoggedInPages.MovieRewards }, true);
        }
        else
        {
            ShowAlert("Offline", "You must be online to sign up.", "OK");
        }
    }

    public void TrackAnalytics()
    {
        // Analytics failures are swallowed so they never reach the caller.
        try
        {
            Analytics.MeasureScreen(AnalyticsScreenNames.MovieRewardsInfo);
            
            TrackNavigationClick(AnalyticsScreenNames.MovieRewardsInfo);
        }
        catch
        {
            // ignored
        }
    }
    
    public void GoToTag(string tag) { }
}
