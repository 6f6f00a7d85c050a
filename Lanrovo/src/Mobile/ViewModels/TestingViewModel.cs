/*
 * Backs a menu of test entries. Each command does one of these: navigates to a test or feature
 * view model, opens a web page in a browser, starts a payment selection, or shows a page with
 * fixed parameters. Navigation, modal display and progress helpers come from the base view model.
 */
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services.GooglePay;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using MobileApp = Lanrovo.Mobile.MobileApp;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestingViewModel : TalvabexViewModel
{
    public TestingViewModel()
    {
        Title = "Test View Models";
    }

    [RelayCommand]
    private async Task TestTalvabexWebView() => await Navigate<TestTalvabexWebViewModel>();

    [RelayCommand]
    private async Task TestChromeCustomTab()
    {
        // SystemPreferred lets the platform show the page in an in-app browser tab where it
        // supports one.
        await Browser.OpenAsync("https://developers.google.com/pay/api/web/guides/resources/demos", BrowserLaunchMode.SystemPreferred);
    }

    [RelayCommand]
    private void TestGooglePay() => ServiceHelper.GetService<IGooglePay>()?.SelectGooglePayment(12.99m, "USD");

    [RelayCommand]
    private async Task TestConfirmation()
    {
        try
        {
            ShowProgress("Testing ...");

            // Sets the shared global service address from the app environment only when it is
            // still null or empty, so an address set elsewhere is left as is.
            if (string.IsNullOrEmpty(HttpServiceClient.GlobalServiceAddress))
                HttpServiceClient.GlobalServiceAddress = MobileApp.Instance.AppEnvironment.BaseServiceUrl!;

            await NavigateModal<BuyTicketsConfirmationViewModel, BuyTicketsConfirmationViewModel.Parameters>(new BuyTicketsConfirmationViewModel.Parameters
            {
                EmailId = "tester@mail.example",
                ConfirmationId = 9458799678389,
                PurchaseCompletion = false,
            });
            
        }
        catch (Exception ex)
        {
            // Failures are only written to the console. The finally block still dismisses the
            // progress indicator shown above.
            Console.WriteLine($"Error on Test Button: {ex.Message}");
        }
        finally
        {
            DismissProgress();
        }
    }

    [RelayCommand]
    private async Task TestMapView() => await Navigate<TestMapViewModel>();

    [RelayCommand]
    private async Task TestHome() => await Navigate<TestHomeViewModel>();

    [RelayCommand]
    private async Task TestAldevikSDK() => await Navigate<TestAldevikSDKViewModel>();

    [RelayCommand]
    private async Task TestMovieDetailViewModel()
    {
        // Carries a fixed id together with the app's currently selected theater and date.
        var parameters = new TestMovieDetailViewModel.Parameters
        {
            LanrovoId = 94301,
            Theater = MobileApp.Instance.SelectedTheater,
            SelectedDate = MobileApp.Instance.SelectedDate
        };
        await Navigate<TestMovieDetailViewModel, TestMovieDetailViewModel.Parameters>(parameters);
    }

    /// <summary>
    /// Pushes the subscription confirmation page with fixed parameters, unlike TestConfirmation,
    /// which shows its page modally.
    /// </summary>
    [RelayCommand]
    private async Task TestSubscriptionConfirmation() => await Navigate<SubscriptionConfirmationViewModel, SubscriptionConfirmationViewModel.Parameters>(
        new SubscriptionConfirmationViewModel.Parameters
        {
            ConfirmationId      = 94499103918551111,
            LoadDataFromService = true,
            LaunchedFromSignUp  = true
        });

    [RelayCommand]
    private async Task TestLottie() => await Navigate<TestLottieViewModel>();

    [RelayCommand]
    private async Task ShowTestRatingMgr() => await Navigate<TestRatingMgrViewModel>();

    [RelayCommand]
    private async Task ShowUIServicePage() => await Navigate<TestUIServiceViewModel>();

    [RelayCommand]
    private async Task ShowLongPressPage() => await Navigate<TestLongPressViewModel>();

    [RelayCommand]
    private async Task TestTheaterPage() => await Navigate<TestTheatersViewModel>();

    [RelayCommand]
    private async Task TestTalvabexUnifiedUrlNavFacade() => await Navigate<TestTalvabexUnifiedUrlNavFacadeViewModel>();

    [RelayCommand]
    private async Task TestMoviePages() => await Navigate<TestMoviesViewModel>();
}
