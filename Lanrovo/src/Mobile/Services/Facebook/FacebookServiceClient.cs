/*
 * Posts the three Facebook request types as JSON to a single activities address through the
 * inherited InvokeMethodAsync, and returns the deserialized response.
 */
using System.Threading.Tasks;
using Lanrovo.Mobile.Services.Facebook.Requests;
using Lanrovo.Mobile.Services.Facebook.Responses;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Mobile.Utilities;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook
{
	public class FacebookServiceClient : TalvabexThirdPartyServiceClient
	{
		/// <summary>
		/// Field initializers run before the constructor body, so AppId is already set when
		/// ServiceAddress is composed.
		/// </summary>
		private string AppId = MobileApp.Instance.AppEnvironment.FacebookAppId;

		public FacebookServiceClient()
		{
			APIKeyValue = MobileApp.Instance.AppEnvironment.FacebookKey;
			// The address is the Graph API activities path for AppId, with APIKeyValue appended
			// directly after the question mark as the query string.
			ServiceAddress = "https://graph.facebook.com/" + AppId + "/activities?" + APIKeyValue;
		}
		public async Task<ActivateAppResponse> ActivateAppAsync(ActivateAppRequest request)
		{
			return await base.InvokeMethodAsync<ActivateAppResponse>(ServiceMethod.POST, string.Empty, request);
		}

		public async Task<MovieViewedResponse> MovieViewedAsync(MovieViewedRequest request)
		{
			return await base.InvokeMethodAsync<MovieViewedResponse>(ServiceMethod.POST, string.Empty, request);
		}

		public async Task<PurchaseCompletedResponse> PurchaseCompletedAsync(PurchaseCompletedRequest request)
		{
			return await base.InvokeMethodAsync<PurchaseCompletedResponse>(ServiceMethod.POST, string.Empty, request);
		}
	}
}
