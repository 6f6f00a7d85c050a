/*
 * Reports app activation, movie views and completed purchases as custom app events to the Facebook
 * Graph activities endpoint. Each public method runs the same gates in order: the
 * EnableFacebookAPI setting, then the privacy manager's tracking check, then a null check on its
 * argument. It then reads advertising info, fills the shared request fields and posts through a
 * fresh FacebookServiceClient. The result is the service's Success flag. A disabled or refused
 * call returns false, and a service error or other exception inside the request step is logged and
 * also yields false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums.Mobile;
using Lanrovo.Mobile.Services.Facebook.Requests;
using Lanrovo.Mobile.Services.Facebook.Responses;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft;
using Microsoft.Maui.Devices;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Mobile.Services.Facebook
{
	public class Facebook : IFacebook
	{
		/// <summary>
		/// Every request this class builds carries this same anon_id value.
		/// </summary>
		private const string DefaultAnonId = "1111 - 1111 - 1111 - 1111";
		/// <summary>
		/// Value of the event field shared by all three request types.
		/// </summary>
		private const string CustomEventCategory = "CUSTOM_APP_EVENTS";
		private const string ActivateAppEventName = "fb_activate_app";
		private const string MobileContentViewEventName = "fb_mobile_content_view";
		private const string MovieContentType = "Movie";
		private const string MobilePurchaseEventName = "fb_mobile_purchase";
		private const string PurchaseContentType = "Purchase";
		private const string TicketPurchaseItemType = "Ticket";
		private const string ConcessionPurchaseItemType = "Concession";
		/// <summary>
		/// Purchase events always report this currency, since neither confirmation type supplies
		/// one.
		/// </summary>
		private const string Currency = "USD";

		/// <summary>
		/// Source of both the tracking permission check and the advertising id and flag copied into
		/// each request.
		/// </summary>
		private IDataPrivacyMgr _dataPrivacyMgr;

		/// <summary>
		/// Evaluated on each call, so a change to the setting applies to the next event without
		/// recreating this service.
		/// </summary>
		private bool IsEnabled => MobileApp.Instance.Settings.EnableFacebookAPI;

		public Facebook(IDataPrivacyMgr dataPrivacyMgr)
		{
			_dataPrivacyMgr = dataPrivacyMgr;
		}

		/// <summary>
		/// Sends a single fb_activate_app event with no content fields, and returns the Success
		/// flag from the response.
		/// </summary>
		public async Task<bool> ActivateAppAsync()
		{
			if (!IsEnabled)
				return false;

			// Awaited only after the setting check, so a disabled integration never queries the
			// privacy manager.
			if (!await IsTrackingAllowed())
				return false;

			bool isSuccess = false;

			try
			{
				// Fetched on every call. Its flag drives the two tracking fields and is also
				// passed to the email hasher, which receives a null email when there is no account
				// instance or customer.
				AdvertisingInfo advertisingInfo = await _dataPrivacyMgr.GetAdvertisingInfo();

				// Both tracking fields become 1 unless IsAdTrackingEnabled compares equal to
				// false, and ExtendedDeviceInfo is rebuilt from live device data for each request.
				ActivateAppRequest request = new ActivateAppRequest()
				{ 
					Event = CustomEventCategory, 
					AdvertiserTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0, 
					ApplicationTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0, 
					AdvertiserId = advertisingInfo.AdvertisingId, 
					AnonId = DefaultAnonId, 
					HashedEmail = EmailHelper.GetHashedEmail(Account.Instance?.Customer?.Email, advertisingInfo.IsAdTrackingEnabled), 
					CustomEvents = 
					[ 
						new BaseCustomEventInfo() 
						{ 
							EventName = ActivateAppEventName 
						} 
					],
					ExtendedDeviceInfo = GetExtendedDeviceInfo()
				};

				// A new client is built per call, and its constructor reads the app id and key
				// from the app environment, so those values are picked up at send time.
				FacebookServiceClient client = new FacebookServiceClient();
				ActivateAppResponse response = await client.ActivateAppAsync(request);

				isSuccess = response.Success;
			}
			catch (Lanrovo.Web.Umbraco.Mobile.ApiClients.RestServiceResponseException ex)
			{
				// The device id is attached so the logged failure can be matched to the device
				// that sent the event.
				var additionalFields = new Dictionary<string, string> { { "DeviceId", MobileApp.Instance.DeviceId } };
				
				// Wraps the REST failure with its server, URL, method and status code, a message
				// naming the event, and the original exception as the inner exception.
				TalvabexThirdPartyServiceResponseException exception = new TalvabexThirdPartyServiceResponseException
				(
					ex.RequestServer,
					ex.RequestUrl,
					ex.RequestMethod,
					ex.StatusCode,
					"Error calling Facebook API - Activate App",
					ex,
					additionalFields
				);

				MobileApp.Instance.LogException(exception);
			}
			catch (System.Exception ex)
			{
				// Any other failure is logged unchanged, and isSuccess keeps its false value.
				MobileApp.Instance.LogException(ex);
			}

			return isSuccess;
		}

		/// <summary>
		/// Sends fb_mobile_content_view with content type Movie, and returns false for a null movie
		/// without calling the service.
		/// </summary>
		public async Task<bool> MovieViewedAsync(Movie movie)
		{
			if (!IsEnabled)
				return false;

			if (!await IsTrackingAllowed())
				return false;

			// Checked after the two gates, so a null movie still costs one tracking query.
			if (movie == null)
				return false;

			bool isSuccess = false;

			try
			{
				AdvertisingInfo advertisingInfo = await _dataPrivacyMgr.GetAdvertisingInfo();

				MovieViewedRequest request = new MovieViewedRequest()
				{ 
					Event = CustomEventCategory, 
					AdvertiserTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0, 
					ApplicationTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0, 
					AdvertiserId = advertisingInfo.AdvertisingId, 
					AnonId = DefaultAnonId, 
					HashedEmail = EmailHelper.GetHashedEmail(Account.Instance?.Customer?.Email, advertisingInfo.IsAdTrackingEnabled), 
					CustomEvents = 
					[ 
						new BaseCustomEventInfo() 
						{ 
							// ContentId is the movie's LanrovoId as text.
							EventName = MobileContentViewEventName, 
							ContentType = MovieContentType,
							ContentId = movie.LanrovoId.ToString()
						} 
					],
					ExtendedDeviceInfo = GetExtendedDeviceInfo()
				};

				FacebookServiceClient client = new FacebookServiceClient();
				MovieViewedResponse response = await client.MovieViewedAsync(request);

				isSuccess = response.Success;
			}
			catch (Lanrovo.Web.Umbraco.Mobile.ApiClients.RestServiceResponseException ex)
			{
				// movie cannot be null here, since the null case returned before the try block.
				var additionalFields = new Dictionary<string, string> { { "MovieId", movie.LanrovoId.ToString() } };

				TalvabexThirdPartyServiceResponseException exception = new TalvabexThirdPartyServiceResponseException
				(
					ex.RequestServer,
					ex.RequestUrl,
					ex.RequestMethod,
					ex.StatusCode,
					"Error calling Facebook API - Mobile Content View",
					ex,
					additionalFields
				);

				MobileApp.Instance.LogException(exception);
			}
			catch (System.Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}

			return isSuccess;
		}

		/// <summary>
		/// Reports a ticket order as fb_mobile_purchase, with one item per ticket line and per
		/// concession line across all showtimes.
		/// </summary>
		public async Task<bool> PurchaseCompletedAsync(TicketConfirmation confirmation)
		{
			if (!IsEnabled)
				return false;

			if (!await IsTrackingAllowed())
				return false;

			if (confirmation == null)
				return false;

			bool isSuccess = false;

			try
			{
				AdvertisingInfo advertisingInfo = await _dataPrivacyMgr.GetAdvertisingInfo();

				List<PurchaseItem> items = new List<PurchaseItem>();

				// Example: one showtime with two ticket lines and one concession line yields three
				// items, all with Id set to that showtime's MovieId, tickets first and concessions
				// after.
				foreach (var showtime in confirmation.Showtimes)
				{
					foreach (var ticket in showtime.Tickets)
					{
						// A missing TicketPrice becomes 0 through GetValueOrDefault, while
						// concession items take ProductSubTotal as their price.
						items.Add(new PurchaseItem()
						{
							Id = showtime.MovieId.ToString(),
							Quantity = ticket.Quantity,
							Type = TicketPurchaseItemType,
							Description = ticket.TicketType,
							Price = ticket.TicketPrice.GetValueOrDefault()
						});
					}

					foreach (var product in showtime.ConcessionItems)
					{
						items.Add(new PurchaseItem()
						{
							Id = showtime.MovieId.ToString(),
							Quantity = product.Quantity,
							Type	= ConcessionPurchaseItemType,
							Description = product.ProductName,
							Price	= product.ProductSubTotal
						});
					}
				}

				// ValueToSum is the confirmation's Amount as given, not a total computed from the
				// items.
				PurchaseCompletedRequest request = new PurchaseCompletedRequest()
				{
					Event = CustomEventCategory,
					AdvertiserTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0,
					ApplicationTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0,
					AdvertiserId = advertisingInfo.AdvertisingId,
					AnonId = DefaultAnonId,
					HashedEmail = EmailHelper.GetHashedEmail(Account.Instance?.Customer?.Email, advertisingInfo.IsAdTrackingEnabled),
					CustomEvents =
					[ 
						new PurchaseCustomEventInfo() 
						{ 
							EventName = MobilePurchaseEventName, 
							ContentType = PurchaseContentType,
							ValueToSum = confirmation.Amount,
							Currency = Currency,
							Items = items
						} 
					],
					ExtendedDeviceInfo = GetExtendedDeviceInfo()
				};

				FacebookServiceClient client = new FacebookServiceClient();
				PurchaseCompletedResponse response = await client.PurchaseCompletedAsync(request);

				isSuccess = response.Success;
			}
			catch (Lanrovo.Web.Umbraco.Mobile.ApiClients.RestServiceResponseException ex)
			{
				// The confirmation number is attached as context for the log.
				var additionalFields = new Dictionary<string, string> { { "ConfirmationId", confirmation.Confirmation.ToString() } };

				TalvabexThirdPartyServiceResponseException exception = new TalvabexThirdPartyServiceResponseException
				(
					ex.RequestServer,
					ex.RequestUrl,
					ex.RequestMethod,
					ex.StatusCode,
					"Error calling Facebook API - Mobile Purchase",
					ex,
					additionalFields
				);

				MobileApp.Instance.LogException(exception);
			}
			catch (System.Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}

			return isSuccess;
		}

		/// <summary>
		/// Concession-only overload: items use the confirmation's ShowTimeId as Id, where the
		/// ticket overload uses each showtime's MovieId.
		/// </summary>
		public async Task<bool> PurchaseCompletedAsync(ConcessionConfirmation confirmation)
		{
			if (!IsEnabled)
				return false;

			if (!await IsTrackingAllowed())
				return false;

			if (confirmation == null)
				return false;

			bool isSuccess = false;

			try
			{
				AdvertisingInfo advertisingInfo = await _dataPrivacyMgr.GetAdvertisingInfo();

				List<PurchaseItem> items = new List<PurchaseItem>();

				// An empty ConcessionItems list still sends the event, with an empty items array
				// and the confirmation's Amount.
				foreach (var product in confirmation.ConcessionItems)
				{
					items.Add(new PurchaseItem()
					{
						Id = confirmation.ShowTimeId.ToString(),
						Quantity = product.Quantity,
						Type = ConcessionPurchaseItemType,
						Description = product.ProductName,
						Price = product.ProductSubTotal
					});
				}

				PurchaseCompletedRequest request = new PurchaseCompletedRequest()
				{
					Event = CustomEventCategory,
					AdvertiserTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0,
					ApplicationTrackingEnabled = advertisingInfo.IsAdTrackingEnabled != false ? 1 : 0,
					AdvertiserId = advertisingInfo.AdvertisingId,
					AnonId = DefaultAnonId,
					HashedEmail = EmailHelper.GetHashedEmail(Account.Instance?.Customer?.Email, advertisingInfo.IsAdTrackingEnabled),
					CustomEvents =
					[
						new PurchaseCustomEventInfo()
						{
							EventName = MobilePurchaseEventName,
							ContentType = PurchaseContentType,
							ValueToSum = confirmation.Amount,
							Currency = Currency,
							Items = items
						}
					],
					ExtendedDeviceInfo = GetExtendedDeviceInfo()
				};

				FacebookServiceClient client = new FacebookServiceClient();
				PurchaseCompletedResponse response = await client.PurchaseCompletedAsync(request);

				isSuccess = response.Success;
			}
			catch (Lanrovo.Web.Umbraco.Mobile.ApiClients.RestServiceResponseException ex)
			{
				var additionalFields = new Dictionary<string, string> { { "ConfirmationId", confirmation.Confirmation.ToString() } };

				TalvabexThirdPartyServiceResponseException exception = new TalvabexThirdPartyServiceResponseException
				(
					ex.RequestServer,
					ex.RequestUrl,
					ex.RequestMethod,
					ex.StatusCode,
					"Error calling Facebook API - Mobile Purchase",
					ex,
					additionalFields
				);

				MobileApp.Instance.LogException(exception);
			}
			catch (System.Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}

			return isSuccess;
		}

		/// <summary>
		/// Forwards to the privacy manager with the fixed arguments true and false and awaits its
		/// answer.
		/// </summary>
		protected async Task<bool> IsTrackingAllowed()
		{
			return await _dataPrivacyMgr?.IsTrackingAllowed(true, false);
		}

		/// <summary>
		/// Builds the extinfo array. Its values carry no names, so the receiver can only tell them
		/// apart by position, and inserting, removing or reordering an entry shifts every later
		/// one.
		/// </summary>
		private List<object> GetExtendedDeviceInfo()
		{
			// The first two entries and the device label depend on platform. On Android the label
			// is manufacturer and model joined by a space; elsewhere it is the model alone, or an
			// empty string when that is null, because ?? binds tighter than ?:. Width and height
			// are cast to int, which drops any fraction, while density keeps its own type.
			List<object> extendedDeviceInfo = new List<object>()
			{
				(MobileApp.Instance.Platform == Platform.Android? "mmpa2" : "mmpi2"),
				(MobileApp.Instance.Platform == Platform.Android? "com.lanrovo.mobile" : "com.lanrovo.lanrovoapp"),
				string.Empty,
				MobileApp.Instance.AppInfo.AppVersion,
				MobileApp.Instance.AppInfo.OsVersion,
				(MobileApp.Instance.Platform == Platform.Android ? $"{DeviceInfo.Manufacturer} {DeviceInfo.Model}" : DeviceInfo.Model ?? ""),
				"en_US",
				TimeZoneInfo.Local.StandardName, // Timezone name
				"NoCarrier", // Carrier
				(int)DeviceDisplay.MainDisplayInfo.Width,
				(int)DeviceDisplay.MainDisplayInfo.Height,
				DeviceDisplay.MainDisplayInfo.Density,
				0,
				0,
				0,
				TimeZoneInfo.Local.DisplayName
			};

			return extendedDeviceInfo;
		}
	}
}
