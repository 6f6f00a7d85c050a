/*
 * Hosts the seat-change flow in a web view and reacts to the URLs it visits. Before each
 * navigation, it compares the target URL with the seat-swap back, ticket-history and cancel links
 * and runs the matching view model command. After a successful navigation, it reports known
 * purchase steps to analytics.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public class ChangeSeatsPage : TalvabexWebViewPage<ChangeSeatsViewModel>
{
	public ChangeSeatsPage()
	{

    }

	protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
	{
		base.OnWebViewNavigated(sender, e);

		// Failed or cancelled navigations are not processed, so analytics counts only pages that
		// actually loaded.
		if (e.Result == WebNavigationResult.Success)
		{
			ProcessUrl(e.Url);
		}
	}

	protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
	{
		base.OnWebViewNavigating(sender, e);

        #region Seat Changer

        //Seat Changer Back Button
        if (BuyTicketsUrlHelper.IsSeatSwapMoviesyUrl(e.Url))
        {
            ViewModel.BrowseMoviesCommand.Execute(null);
        }

        //Seat Changer - Back To Ticket History button
        if (BuyTicketsUrlHelper.IsSeatSwapTicketHistoryUrl(e.Url))
        {
            ViewModel.TicketHistoryCommand.Execute(null);
        }

        //Seat Changer - Cancel Seat Swap button
        if (BuyTicketsUrlHelper.IsCancelSeatSwapUrl(e.Url))
        {
            ViewModel.CancelSeatSwapCommand.Execute(null);
        }

        #endregion


    }


	private void ProcessUrl(string url)
	{
		TrackAnalyticsForKnownUrl(url);

		BuyTicketsUrlHelper.IsConfirmarionRedirectUrl(url);
	}

	private void TrackAnalyticsForKnownUrl(string url)
	{
		// The else-if chain records at most one action per URL, and the first pattern that matches
		// wins.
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
	}
}
