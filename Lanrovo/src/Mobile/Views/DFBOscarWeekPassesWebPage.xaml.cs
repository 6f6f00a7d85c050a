/*
 * Inspects each successful navigation of a ticket-purchase web view; when the URL is the
 * confirmation redirect, a "cnum" query value that parses as a long sends the URL to the view
 * model's confirmation command, and anything else raises an error through the view model's error
 * command.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public class DFBOscarWeekPassesWebPage : TalvabexWebViewPage<DFBOscarWeekPassesWebViewModel>
{
	public DFBOscarWeekPassesWebPage()
	{
	}
	
	protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
	{
		base.OnWebViewNavigated(sender, e);

		// Unsuccessful loads are skipped before the URL is inspected.
		if(e.Result != WebNavigationResult.Success)
			return;
		
		ProcessUrl(e.Url);
	}
	
	private void ProcessUrl(string url)
	{
		if(!BuyTicketsUrlHelper.IsConfirmarionRedirectUrl(url))
			return;
		
		if(!long.TryParse(BuyTicketsUrlHelper.GetUrlQueryParams(url)["cnum"], out long cnum))
		{
			string exceptionMessage = "Confirmation page did not return a valid parameter";

			TalvabexWebViewErrorEventArgs args = new TalvabexWebViewErrorEventArgs(57005,
				exceptionMessage, url, MobileApp.Instance.Platform.ToString(),
				new Exception(exceptionMessage));
				
			ViewModel?.OnWebViewErrorCommand?.Execute(args);		
			return;
		}
		
		ViewModel.ShowConfirmation.Execute(url);
	}
}
