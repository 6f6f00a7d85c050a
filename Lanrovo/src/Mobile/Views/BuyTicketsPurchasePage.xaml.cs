/*
 * Follows the embedded web checkout: after each successful navigation it tracks analytics for
 * recognised pages. On a confirmation redirect it passes the URL to the view model's
 * ShowConfirmation command once the cnum query parameter parses as a long, and otherwise raises a
 * web-view error.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;
public partial class BuyTicketsPurchasePage : TalvabexWebViewPage<BuyTicketsPurchaseViewModel>
{
    public BuyTicketsPurchasePage() : base()
    {
    }

    protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        base.OnWebViewNavigated(sender, e);

        // Failed navigations are ignored, so analytics and confirmation handling run only for
        // pages that loaded.
        if (e.Result == WebNavigationResult.Success)
        {
            ProcessUrl(e.Url);
        }
    }

    private void ProcessUrl(string url)
    {
        TrackAnalyticsForKnownUrl(url);

        if (!BuyTicketsUrlHelper.IsConfirmarionRedirectUrl(url))
        {
            return;
        }

        // A cnum value that is not numeric takes the error path, and the confirmation command is
        // then skipped.
        if (!long.TryParse(BuyTicketsUrlHelper.GetUrlQueryParams(url)["cnum"], out var cnum))
        {
            var msg = "Confirmation page did not return a valid parameter";
            var evArgs = new TalvabexWebViewErrorEventArgs(57005, msg, url, MobileApp.Instance.Platform.ToString(), new Exception(msg));
            ViewModel?.OnWebViewErrorCommand?.Execute(evArgs);
            return;
        }

        if (ViewModel?.ShowConfirmation != null)
        {
            ViewModel.ShowConfirmation.Execute(url);
        }
    }

    private void TrackAnalyticsForKnownUrl(string url)
    {
        // The checks stop at the first match, so each URL is tracked under at most one action.
        if (BuyTicketsUrlHelper.IsTicketSelectorMapUrl(url))
        {
            ViewModel.TrackAnalytics(AnalyticsActions.TicketSelector);
            return;
        }

        if (BuyTicketsUrlHelper.IsConcessionsUrl(url))
        {
            ViewModel.TrackAnalytics(AnalyticsActions.Concession);
            return;
        }

        if (BuyTicketsUrlHelper.IsShoppingCartUrl(url))
        {
            ViewModel.TrackAnalytics(AnalyticsActions.ShoppingCart);
        }
    }
}
