/*
 * Shows a web page whose address arrives at navigation in Parameters.WebUrl; the web view binds to
 * WebViewUrl, which reads and writes that same address.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using System.Web;

namespace Lanrovo.Mobile.ViewModels;
public class BasicWebViewModel : TalvabexWebViewModel<BasicWebViewModel.Parameters>
{
	public string WebUrl { get; protected set; }
	public override string WebViewUrl
	{
		get
		{
			return WebUrl;
		}
		set
		{
			WebUrl = value;
			// Both notifications are raised so bindings refresh the headers whenever the URL
			// changes.
			RaisePropertyChanged(nameof(WebViewUrl));
			RaisePropertyChanged(nameof(WebViewHttpHeaders));
		}
	}

	public class Parameters
	{
		public string WebUrl { get; set; }
	}

	public BasicWebViewModel()
	{
	}

	public override void Prepare(BasicWebViewModel.Parameters parameter)
	{
		// Assigns the backing property directly, so Prepare raises no change notification.
		WebUrl = parameter.WebUrl;
	}
}
