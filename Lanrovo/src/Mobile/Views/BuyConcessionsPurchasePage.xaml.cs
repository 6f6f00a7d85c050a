/*
 * Turns pages loaded in the embedded web purchase flow into app actions, based on their URL. After
 * each successful load, the URL is matched to record one analytics action. A confirmation redirect
 * then opens the native confirmation through the view model, or reports a web view error if its
 * cnum value is not numeric. The browse-movies URL is handed to the view model as navigation
 * starts.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using System;

namespace Lanrovo.Mobile.Views
{
    public class BuyConcessionsPurchasePage : TalvabexWebViewPage<BuyConcessionsPurchaseViewModel>
    {
        public BuyConcessionsPurchasePage()
        {
        }

        protected override void OnWebViewNavigated(object sender, Microsoft.Maui.Controls.WebNavigatedEventArgs e)
        {
            base.OnWebViewNavigated(sender, e);
            // Failed loads are skipped, so neither analytics nor the confirmation check runs for
            // them.
            if (e.Result == WebNavigationResult.Success)
            {
                ProcessUrl(e.Url);
            }
        }

        protected override void OnWebViewNavigating(object sender, Microsoft.Maui.Controls.WebNavigatingEventArgs e)
        {
            base.OnWebViewNavigating(sender, e);
            // Checked while navigation begins, so the browse-movies command runs before that page
            // finishes loading.
            if (BuyTicketsUrlHelper.IsBrowseMoviesUrl(e.Url))
            {
                ViewModel.BrowseMoviesCommand.Execute(null);
            }
        }

        private void ProcessUrl(string url)
        {
            TrackAnalyticsForKnownUrl(url);

            // Browse-movies was already acted on in OnWebViewNavigating, so only its analytics
            // happen on load.
            if (BuyTicketsUrlHelper.IsBrowseMoviesUrl(url)) return;

            if (BuyTicketsUrlHelper.IsConfirmarionRedirectUrl(url))
            {
                // The parsed number only validates the value, and the whole URL goes to the
                // command: cnum=123 opens the confirmation, while cnum=abc reports an error.
                if (long.TryParse(BuyTicketsUrlHelper.GetUrlQueryParams(url)["cnum"], out long cnum))
                {
                    ViewModel.ShowConfirmationCommand.Execute(url);
                }
                else
                {
                    string message = "Confirmation page did not return a valid parameter";
                    var args = new TalvabexWebViewErrorEventArgs(
                        57005
                        , message
                        , url
                        , MobileApp.Instance.Platform.ToString()
                        , new Exception(message)
                        );
                    // The null-conditional calls mean that a missing view model or command drops
                    // the error without an exception.
                    ViewModel?.OnWebViewErrorCommand?.Execute(args);
                }
            }
        }

        private void TrackAnalyticsForKnownUrl(string url)
        {
            // Only the first matching page kind in this order is tracked for a given URL.
            if (BuyTicketsUrlHelper.IsTicketSelectorMapUrl(url))
            {
                ViewModel.TrackAnalytics(AnalyticsActions.TicketSelector);
            }
            else if (BuyTicketsUrlHelper.IsConcessionsUrl(url))
            {
                ViewModel.TrackAnalytics(AnalyticsActions.Concession);
            }
            else if (BuyTicketsUrlHelper.IsShoppingCartUrl(url))
            {
                ViewModel.TrackAnalytics(AnalyticsActions.ShoppingCart);
            }
            else if (BuyTicketsUrlHelper.IsBrowseMoviesUrl(url))
            {
                ViewModel.TrackAnalytics(AnalyticsActions.SIATBrowseMoviesTapped);
            }
        }
    }
}
