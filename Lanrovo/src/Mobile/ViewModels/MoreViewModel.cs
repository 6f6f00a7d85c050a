/*
 * Backs the More tab. Every command except sign-in records a navigation click from the More
 * screen, and every command except sign-out then opens a page. IsLoggedIn is read when the view
 * model initializes and then follows the account's LoginStateChanged event until Stop detaches the
 * handler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The More tab: the member's account (or sign-in), orders, watch list, gift cards, notifications,
/// theme, contact and about. The account entries follow the sign-in state.
/// </summary>
public partial class MoreViewModel : TalvabexViewModel
{
    [ObservableProperty] bool isLoggedIn;

    public MoreViewModel()
    {
        Title = "More";
        AutoTrackTealiumPageView = true;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        IsLoggedIn = Account.Instance.IsLoggedIn;
        // Removing the handler before adding it keeps a single subscription even if Initialize
        // runs more than once.
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        Account.Instance.LoginStateChanged += OnLoginStateChanged;
        IsInitialized = true;
    }

    public override void Stop()
    {
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        base.Stop();
    }

    /// <summary>
    /// Takes the state from the event arguments rather than rereading the account.
    /// </summary>
    void OnLoginStateChanged(object sender, LoginStateChangedArgs e) => IsLoggedIn = e.IsLoggedIn;

    [RelayCommand]
    Task SignIn() => Navigate<SignInViewModel, SignInViewModel.Parameter>(new SignInViewModel.Parameter());

    [RelayCommand]
    Task YourAccount()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.YourAccount);
        return Navigate<YourAccountViewModel>();
    }

    [RelayCommand]
    Task Purchases()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.YourTickets);
        // Opens the transaction list with the All filter, tracked under the YourTickets screen
        // name.
        return Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.All });
    }

    [RelayCommand]
    Task WatchList()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.WatchList);
        return Navigate<WatchListViewModel>();
    }

    [RelayCommand]
    Task GiftCards()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.GiftCards);
        // Opens the gift-card screen in its NoGifting mode.
        return Navigate<YourGiftCardsViewModel, YourGiftCardsViewModel.Parameters>(new YourGiftCardsViewModel.Parameters { Mode = GiftCardMode.NoGifting });
    }

    [RelayCommand]
    Task Theme()
    {
        // The theme entry is tracked under the DarkTheme screen name.
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.DarkTheme);
        return Navigate<ThemeSettingViewModel>();
    }

    [RelayCommand]
    Task ContactUs()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.ContactUs);
        return Navigate<ContactUsViewModel>();
    }

    [RelayCommand]
    Task About()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.AboutApp);
        return Navigate<AboutAppViewModel>();
    }

    [RelayCommand]
    void SignOut()
    {
        TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.SignOut);
        // Logs out with false passed to Logout, then shows a toast; IsLoggedIn on this tab changes
        // only through the LoginStateChanged handler, not here.
        Account.Instance.Logout(false);
        ShowToast("You have been signed out.");
    }
}
