/*
 * Routes an incoming web link to an in-app page, the embedded video player or the external
 * browser. OpenUrl is the entry point. It logs the link, sends links that carry the ignore action
 * to the browser on the production host, and records UTM campaign analytics. It then takes the
 * first path segment, and NavigateToPage hands links under the app's base web URL with a listed
 * segment to a per-destination helper. Those helpers read further segments and query values, fetch
 * movie, theater, showtime or reward data through the API clients, and send logged-out users to
 * sign-in with a RequestedBy marker and any values needed to resume. Many failure paths fall back
 * to opening the original link externally.
 */
using System.Web;
using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using static Lanrovo.Mobile.ViewModels.TicketBarcodeScanViewModel;
using static Lanrovo.Mobile.ViewModels.TransactionsViewModel;

namespace Lanrovo.Mobile.Services
{
	/// <summary>
	/// Holds no per-call state; the only fields are the injected services, the helper built from
	/// one of them, and two lookup tables that are never modified after initialization.
	/// </summary>
	public class TalvabexUnifiedUrlNavFacade : ITalvabexUnifiedUrlNavFacade
	{
		#region Constructor

		/// <summary>
		/// Used for every in-app push, modal, tab switch and ActivePage lookup; assigned only in
		/// the constructor.
		/// </summary>
		ITalvabexNavigationService _navigationService;
		/// <summary>
		/// Reached only through IsVideo and NavigateToVideo, which both use null-conditional
		/// access, so with no service no link is treated as a video.
		/// </summary>
		ITalvabexVideoService _talvabexVideoService;
		/// <summary>
		/// Built in the constructor from the injected push helper rather than injected itself; only
		/// EnablePushNotifications uses it.
		/// </summary>
		readonly PushNotificationSettingsHelper _pushNotificationSettingsHelper;
		/// <summary>
		/// Resolves movie URL titles to numeric ids, loads movies and lists a movie's showtimes at
		/// a theater.
		/// </summary>
		readonly IMovieClient _movieClient;
		readonly ITheaterClient _theaterClient;
		readonly ILoyaltyClient _loyaltyClient;

		public TalvabexUnifiedUrlNavFacade(ITalvabexNavigationService navigationService, ITalvabexVideoService videoService,
			IPushNotificationHelper pushNotificationHelper, IMovieClient movieClient, ITheaterClient theaterClient, ILoyaltyClient loyaltyClient)
		{
			_movieClient = movieClient;
			_theaterClient = theaterClient;
			_loyaltyClient = loyaltyClient;
			_navigationService = navigationService;
			_talvabexVideoService = videoService;
			// Each facade instance gets its own settings helper wrapping the shared push helper.
			_pushNotificationSettingsHelper = new PushNotificationSettingsHelper(pushNotificationHelper);

		}
		#endregion


		#region Unified NavUrl Paths
		/// <summary>
		/// Route names are compared against the first path segment after its slashes are stripped,
		/// and NavigateToPage lowercases that segment before its switch, so these constants must
		/// stay lowercase.
		/// </summary>
		const string MOVIES_PATH = "movies";
		const string MOVIE_REWARDS_PATH = "movie-rewards";
		const string GIFTS_PATH = "gifts";
		const string ACCOUNT_PATH = "account";
		const string CONFIRMATION_PATH = "confirmation";
		const string TICKET_SEAT_MAP_PATH = "ticketseatmap";
		const string SIAT_PATH = "food-and-drink";
		const string HOME_PATH = "";
		const string SHOWTIME_QRCODE_MODAL_PATH = "showtime-qrcode";
		const string ENABLE_PUSH_PATH = "enable-push";
		const string ENABLE_EMAIL_PATH = "enable-email";
		const string OSCARS_MOVIE_WEEK_PATH = "specialevent";
		const string SUBSCRIPTIONS_SIGNUP_PATH = "movieclub";

		/// <summary>
		/// Gate checked by IsSupportedPath; a segment missing here never reaches NavigateToPage, so
		/// a new route needs both an entry here and a case there.
		/// </summary>
		List<string> supportedPaths = new List<string>
		{
			MOVIES_PATH,
			MOVIE_REWARDS_PATH,
			GIFTS_PATH,
			ACCOUNT_PATH,
			CONFIRMATION_PATH,
			TICKET_SEAT_MAP_PATH,
			SIAT_PATH,
			HOME_PATH,
			SHOWTIME_QRCODE_MODAL_PATH,
			ENABLE_PUSH_PATH,
			ENABLE_EMAIL_PATH,
			OSCARS_MOVIE_WEEK_PATH,
			SUBSCRIPTIONS_SIGNUP_PATH,
		};

		/// <summary>
		/// Maps a category segment under /movies to the tag passed to the Movies tab. Keys have no
		/// trailing slash, so /movies/now-playing matches but /movies/now-playing/ does not.
		/// </summary>
		Dictionary<string, string> _movieSegments = new Dictionary<string, string>()
		{
			{ "coming-soon", "Coming Soon" },
			{ "now-playing", "Now Playing" },
			{ "events", "Events" },
			{ "featured", "Featured" },
			{ "foreign", "Foreign" },
			{ "cinearts", "CinéArts" },
			{ "lanrovo-xd", "Lanrovo XD" },
		};
		#endregion

		#region Methods
		/// <summary>
		///This method takes a unifiedNavUrl and navigate to the destination page.
		//
		// Example: /movies/movie-name
		// Example: /account/profile,
		// Example: /account/purchases
		// Example: /account/watchlist
		// Example: /account/subscriptions
		/// </summary>
		/// <param name="unifiedNavUrl"></param>
		/// <returns></returns>
		public async Task OpenUrl(string unifiedNavUrl)
		{

			// Any exception below, including a malformed or relative link rejected by the Uri
			// constructor, is logged and swallowed, so callers always see a completed task.
			try
			{
				MobileApp.Instance.TraceDebug(GetType().Name, "OpenUrl: " + unifiedNavUrl);

				if (string.IsNullOrWhiteSpace(unifiedNavUrl))
					return;

				// The ignore action skips in-app routing and analytics; only the host is swapped
				// to the production host before the external browser opens.
				if (ShouldIgnoreUrl(unifiedNavUrl))
				{
					var altUrl = UrlHelper.ReplaceHost(unifiedNavUrl, MobileConstants.PROD_URL_HOST);
					await Browser.Default.OpenAsync(altUrl, BrowserLaunchMode.External);
					return;
				}

				// Analytics run before routing, so campaign links are counted even when they end
				// in the browser.
				MeasureCampaign(unifiedNavUrl);

				var uri = new Uri(unifiedNavUrl);

				string path = uri.Segments?.Length >= 2 ? uri.Segments[1] : string.Empty;

				if (path.Contains("/"))
				{
					// Removes the trailing slash so "movies/" compares equal to the route
					// constant.
					path = path.Replace("/", string.Empty);
				}

				// Both checks are needed: the host and path prefix keeps links to other sites out,
				// and the segment list keeps unknown sections of the own site out.
				if (IsSupportedNavUrl(unifiedNavUrl, uri.AbsolutePath) && IsSupportedPath(path))
				{
					await NavigateToPage(uri, path);
				}
				else if (MobileApp.Instance.Settings.EnableEmbeddedVideoPlayer && IsVideo(unifiedNavUrl))
				{
					// Only when the embedded player setting is on and the video service recognises
					// the link; otherwise the link goes to the browser.
					await NavigateToVideo(unifiedNavUrl);
				}
				else
				{
					// Fallback for every link that is neither an app route nor a playable video.
					await Browser.Default.OpenAsync(uri, BrowserLaunchMode.External);
				}
			}
			catch (Exception e)
			{
				MobileApp.Instance.LogException(e);
			}
		}

		public bool IsSupportedNavUrl(string navUrl, string supportedPath)
		{
			var hostUrlWithPath = MobileApp.Instance.AppEnvironment.BaseWebUrl + supportedPath;
			// The https copy differs from the first form only when BaseWebUrl uses http.
			var httpsHostUrlWithPath = hostUrlWithPath.Replace("http://", "https://");

			if (navUrl.Contains(MobileConstants.HOST_URL_LANROVO_DOT_COM))
			{
				// Rewrites the first host form to the www form before comparing, so links written
				// with either host can match the same prefix.
				navUrl = navUrl.Replace(MobileConstants.HOST_URL_LANROVO_DOT_COM, MobileConstants.HOST_URL_WITH_WWW_LANROVO_DOT_COM);
			}

			var http = navUrl.StartsWith(hostUrlWithPath, StringComparison.OrdinalIgnoreCase); // http://
			var http2 = navUrl.StartsWith(hostUrlWithPath + "/", StringComparison.OrdinalIgnoreCase);

			var https = navUrl.StartsWith(httpsHostUrlWithPath, StringComparison.OrdinalIgnoreCase); // https://
			var https2 = navUrl.StartsWith(httpsHostUrlWithPath + "/", StringComparison.OrdinalIgnoreCase);

			return http || http2 || https || https2;
		}

		/// <summary>
		/// Membership test that ignores case; the conditional just returns the Contains result.
		/// </summary>
		public bool IsSupportedPath(string path) => supportedPaths.Contains(path, StringComparer.OrdinalIgnoreCase) ? true : false;


		/// <summary>
		/// controllerName arrives without slashes; the segment after the route, at index 2, keeps
		/// its own trailing slash when more segments follow it.
		/// </summary>
		private async Task NavigateToPage(Uri unifiedNavUri, string controllerName)
		{
			switch (controllerName.ToLowerInvariant())
			{
				case MOVIES_PATH:
					// Blank for /movies alone, which NavigateToMoviesPage treats as a request for
					// the Movies tab.
					string movieNameSegment = unifiedNavUri.Segments?.Length >= 3 ? unifiedNavUri.Segments[2] : string.Empty;
					await NavigateToMoviesPage(unifiedNavUri, movieNameSegment);
					break;
				case MOVIE_REWARDS_PATH:
					string path = unifiedNavUri.Segments?.Length >= 3 ? unifiedNavUri.Segments[2] : string.Empty;
					await NavigateToMovieRewardsPage(unifiedNavUri, path);
					break;
				case GIFTS_PATH:
					await NavigateToGiftsPage();
					break;
				case ACCOUNT_PATH:
					string accountNameSegment = unifiedNavUri.Segments?.Length >= 3 ? unifiedNavUri.Segments[2] : string.Empty;
					// Purchases is taken here before NavigateToAccountPage is called, matched
					// ignoring case.
					if (accountNameSegment.Equals("purchases", StringComparison.OrdinalIgnoreCase))
					{
						await NavigateToTransactionsPage();
					}
					else
					{
						await NavigateToAccountPage(unifiedNavUri, accountNameSegment);
					}
					break;
				case CONFIRMATION_PATH:
					string confirmationSegment = unifiedNavUri.Segments?.Length >= 3 ? unifiedNavUri.Segments[2] : string.Empty;
					await NavigateToConfirmationPage(unifiedNavUri, confirmationSegment);
					break;
				case TICKET_SEAT_MAP_PATH:
					string segment = unifiedNavUri.Segments?.Length >= 2 ? unifiedNavUri.Segments[1] : string.Empty;
					if (!string.IsNullOrWhiteSpace(segment))
					{
						await NavigateToTicketSeatMap(unifiedNavUri);
					}
					else
					{
						await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
					}
					break;
				case SIAT_PATH:
					await NavigateToSiatPage(unifiedNavUri);
					break;
				case HOME_PATH:
					// Synchronous: the tab switch is only queued on the main thread.
					NavigateToHomePage();
					break;
				case SHOWTIME_QRCODE_MODAL_PATH:
					await NavigateToTicketQRCodeModal(unifiedNavUri);
					break;
				case ENABLE_PUSH_PATH:
					await EnablePushNotifications();
					break;
				case ENABLE_EMAIL_PATH:
					await NavigateToEnableEmail();
					break;
				case OSCARS_MOVIE_WEEK_PATH:
					await NavigateToDFBPurchase();
					break;
				case SUBSCRIPTIONS_SIGNUP_PATH:
					await NavigateToSubscriptionsSignup();
					break;
				// Covers any segment that passes IsSupportedPath but has no case above.
				default:
					await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
					break;
			}
		}
		/// <summary>
		/// Resolves /movies links in order: no segment opens the Movies tab, a known category opens
		/// the tab with its tag, and anything else is looked up as a movie URL title and opened as
		/// movie detail.
		/// </summary>
		private async Task NavigateToMoviesPage(Uri unifiedNavUri, string movieNameSegment)
		{

			if (string.IsNullOrWhiteSpace(movieNameSegment))
			{
				SetActiveTab(MainPageTab.Movies);
				return;
			}

			// For example, /movies/coming-soon finds the tag "Coming Soon" and selects the Movies
			// tab with it, without an API call.
			if (_movieSegments.TryGetValue(movieNameSegment.ToLower().Trim(), out string tag))
			{
				SetActiveTab(MainPageTab.Movies, tag);
				return;
			}

			var autoPlayTrailer = false;
			var queryParameters = HttpUtility.ParseQueryString(unifiedNavUri.Query);


			// The detail page starts from the theater currently selected in the app.
			var parameters = new MovieDetailViewModel.Parameters { Theater = MobileApp.Instance.SelectedTheater };

			//  /movies/movie-url-title?showdate=2020-07-07
			string showDateQueryVal = queryParameters.Get("showdate");

			if (showDateQueryVal != null && DateTime.TryParse(showDateQueryVal, out DateTime showDate))
			{
				// Past dates are clamped to today; for example, showdate=2020-07-07 read on a
				// later day becomes today's date, while a future date is kept as parsed.
				parameters.SelectedDate = showDate.Date >= DateTime.Now.Date ? showDate : DateTime.Now.Date;
			}

			//  /movies/movie-url-title?trailer=26016
			string trailerQueryVal = queryParameters.Get("trailer");

			if (trailerQueryVal != null && int.TryParse(trailerQueryVal, out int trailerId))
			{
				parameters.TrailerId = trailerId;
				// A trailer id makes the second Navigate argument false; without one it is true.
				autoPlayTrailer = true;
			}

			if (string.IsNullOrWhiteSpace(movieNameSegment))
			{
				parameters.LanrovoId = -1;
			}
			else
			{
				try
				{
					// Any exception from this lookup or from the watchlist step opens the link
					// externally and ends the method.
					var res = await _movieClient.GetMovieIdFromUrlTitle(movieNameSegment);
					parameters.LanrovoId = res.Data;


					// /movies/movie-url-title?watchlist=true
					string watchlistVal = queryParameters.Get("watchlist");

                    // Any non-empty watchlist value triggers the add, not only "true"; the step is
                    // skipped silently when the user is logged out or the feature is off.
                    if (!string.IsNullOrEmpty(watchlistVal))
                    {
                        if (Account.Instance?.IsLoggedIn == true && MobileApp.Instance.Settings.WatchListActive)
                        {
                            await HandleWatchListAsync(parameters.LanrovoId);
                        }
                    }


                }
				catch (Exception ex)
				{
					MobileApp.Instance.TraceError(nameof(TalvabexUnifiedUrlNavFacade), ex.ToString());
					MobileApp.Instance.LogException(ex);
					await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
					return;
				}
			}


			// An id of zero or below is treated as not found, and the link goes to the browser.
			if (parameters.LanrovoId > 0)
			{
				await _navigationService.Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(parameters, !autoPlayTrailer);
			}
			else
			{
				await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
			}
		}

		/// <summary>
		/// Turns a seat map link into the buy-tickets purchase modal. It needs a theater, a movie
		/// and a showtime matched by id; if any is missing or a call throws, the original link
		/// opens externally.
		/// </summary>
		private async Task NavigateToTicketSeatMap(Uri unifiedNavUri)
		{
			try
			{
				// /ticketseatmap?theaterid=148&showtimeid=4440826&lanrovomovieid=18028&showtime=2020-09-10T12:00:00
				var queryParameters = HttpUtility.ParseQueryString(unifiedNavUri.Query);
				string theaterIdString = queryParameters.Get("theaterid");
				Web.Umbraco.Mobile.ApiModels.BasicTheater theaterInfo = null;

				// The theater is fetched only when theaterid parses as an int; a null Data leaves
				// theaterInfo null.
				if (!string.IsNullOrWhiteSpace(theaterIdString) && int.TryParse(theaterIdString, out int theaterId))
				{
					var theaterRes = await _theaterClient.GetAsync(theaterId);

					if (theaterRes.Data != null)
					{
						theaterInfo = theaterRes.Data;
					}
				}

				string lanrovoMovieIdString = queryParameters.Get("lanrovomovieid");
				Web.Umbraco.Mobile.ApiModels.Movie movieInfo = null;

				if (!string.IsNullOrWhiteSpace(lanrovoMovieIdString) && int.TryParse(lanrovoMovieIdString, out int lanrovoMovieId))
				{
					var movieRes = await _movieClient.MovieAsync(lanrovoMovieId);

					if (movieRes.Data != null)
					{
						movieInfo = movieRes.Data;
					}
				}

				string showtimeIdStr = queryParameters.Get("showtimeid");
				int showtimeId = 0;

				if (!string.IsNullOrWhiteSpace(showtimeIdStr))
				{
					// An unparseable id leaves showtimeId at 0.
					int.TryParse(showtimeIdStr, out showtimeId);
				}

				string showtimeStr = queryParameters.Get("showtime");
				DateTime showtime = default;

				if (!string.IsNullOrWhiteSpace(showtimeStr))
				{
					// An unparseable value leaves showtime at default(DateTime).
					DateTime.TryParse(showtimeStr, out showtime);
				}

				//fetch showtime details using movie and theater ids
				Web.Umbraco.Mobile.ApiModels.BasicShowtime showtimeInfo = null;

				// Uses both looked-up records; when either lookup left its value null, this member
				// access throws and the catch below opens the link externally.
				var showtimesRes = await _movieClient.SelectedTheaterMovieShowtimes(movieInfo.LanrovoId, theaterInfo.Id, showtime);
				if (showtimesRes.Data != null)
				{
					// Get Showtime
					foreach (var item in showtimesRes.Data.Showtimes)
					{
						if (item?.Showtimes != null)
						{
							foreach (var itemDetail in item.Showtimes)
							{
								if (itemDetail.Id == showtimeId)
								{
									showtimeInfo = itemDetail;
								}
							}
						}
					}
				}


				// Any piece that could not be found or matched sends the link to the browser.
				if (theaterInfo == null || movieInfo == null || showtimeInfo == null)
				{
					await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
					return;
				}

				// open buyticket purchase page
				BuyTicketsPurchaseViewModel.Parameters parameters = new BuyTicketsPurchaseViewModel.Parameters()
				{
					Movie = movieInfo,
					Showtime = showtimeInfo,
					PurchaseUrl = new BuyTicketsUrlHelper(theaterInfo, movieInfo, showtimeInfo, null, null).GetPurchaseUrl(true)
				};

				// Takes the active page's view model so that an open modal can be dismissed before
				// the purchase modal is pushed.
				var viewModel = _navigationService?.ActivePage is ITalvabexView talvabexView ? talvabexView.ViewModel as TalvabexViewModel : null;

				if (viewModel.ModalNavigationExists)
				{
					await viewModel.DismissModal();
				}

				var talvabexAction = queryParameters.Get("cnkaction");

				// A share action only records analytics; navigation continues either way.
				if (!string.IsNullOrWhiteSpace(talvabexAction) && talvabexAction.Equals(TalvabexActions.Share, StringComparison.OrdinalIgnoreCase))
				{
					MeasureShareReceivedEvent(theaterInfo, movieInfo, showtimeId, showtimeInfo);
				}

				await _navigationService.NavigateModal<BuyTicketsPurchaseViewModel, BuyTicketsPurchaseViewModel.Parameters>(parameters);
			}
			catch (Exception ex)
			{
				MobileApp.Instance.TraceError(nameof(TalvabexUnifiedUrlNavFacade), ex.ToString());
				MobileApp.Instance.LogException(ex);
				await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
			}
		}

		/// <summary>
		/// Opens the ticket barcode page for a showtime. showtimeId, showtime, confirmation and
		/// type must all be non-blank, or the method returns without navigating.
		/// </summary>
		private async Task NavigateToTicketQRCodeModal(Uri unifiedNavUri)
		{
			var queryParameters = HttpUtility.ParseQueryString(unifiedNavUri.Query);

			if (string.IsNullOrWhiteSpace(queryParameters?.Get("showtimeId")) ||
				string.IsNullOrWhiteSpace(queryParameters?.Get("showtime")) ||
				string.IsNullOrWhiteSpace(queryParameters?.Get(CONFIRMATION_PATH)) ||
				string.IsNullOrWhiteSpace(queryParameters?.Get("type")))
			{
				return;
			}

			int ShowTimeId = 0;
			// The values are only checked for blanks above, so a failed parse still proceeds with
			// 0 or default.
			_ = int.TryParse(queryParameters.Get("showtimeId"), out ShowTimeId);

			DateTime ShowtimeDate = default;
			_ = DateTime.TryParse(queryParameters.Get("showtime"), out ShowtimeDate);

			long ConfirmationCode = 0;
			_ = long.TryParse(queryParameters?.Get(CONFIRMATION_PATH), out ConfirmationCode);

			// Lowercased and trimmed, so "SIAT" selects the SIAT ticket; any value other than
			// "movie" or "siat" falls back to a movie ticket.
			string TicketType = queryParameters?.Get("type").ToLower().Trim();

			TicketBarcodeScanViewModel.TicketType SelectedTicketType;
			switch (TicketType)
			{
				case "movie":
					SelectedTicketType = TicketBarcodeScanViewModel.TicketType.MovieTicket;
					break;
				case "siat":
					SelectedTicketType = TicketBarcodeScanViewModel.TicketType.SIATTicket;
					break;
				default:
					SelectedTicketType = TicketBarcodeScanViewModel.TicketType.MovieTicket;
					break;
			}

			if (Account.Instance.IsLoggedIn)
			{
				var parameters = new TicketBarcodeScanViewModel.Parameter()
				{
					ConfirmationNumber = ConfirmationCode,
					ShowTimeId = (int)ShowTimeId,
					ShowtimeDate = ShowtimeDate,
					SelectedTicketType = SelectedTicketType
				};

				await _navigationService.Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameters, animated: true);
			}
			else
			{
				// The parsed values are turned back into strings for the resume parameters; the
				// showtime uses DateTime.ToString, which follows the current culture.
				var parameters = new SignInViewModel.Parameter()
				{
					RequestedBy = MustBeLoggedInPages.TicketQRCodeModal,
					RequestedByParameters = new Dictionary<string, string> {
						{ "showtimeId", ShowTimeId.ToString() },
						{ "showtime", ShowtimeDate.ToString()},
						{ CONFIRMATION_PATH, ConfirmationCode.ToString() },
						{ "type", TicketType },
					}
				};
				await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
			}
		}

		/// <summary>
		/// A non-blank managemembership query value takes precedence over the segment and leads to
		/// membership management, or to sign-in when logged out.
		/// </summary>
		private async Task NavigateToMovieRewardsPage(Uri unifiedNavUri, string segmentName)
		{
			string manageMemberShip = HttpUtility.ParseQueryString(unifiedNavUri.Query).Get("managemembership");
			if (!string.IsNullOrWhiteSpace(manageMemberShip))
			{
				if (!Account.Instance.IsLoggedIn)
				{
					var parameters = new SignInViewModel.Parameter()
					{
						RequestedBy = MustBeLoggedInPages.ManageYourMembership
					};
					await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
				}
				else
				{
					await _navigationService.Navigate<MembershipManagementViewModel>(animated: true);
				}
			}
			else
			{
				// The segment is compared after FormatUriSegmentName; an unmatched or blank
				// segment opens the Rewards tab.
				switch (segmentName.FormatUriSegmentName())
				{
					case "loyalty-reward":
						await GoToLoyaltyRewardPage(unifiedNavUri);
						break;
					case "changesubscriptionplan":
						await NavigateToSubscriptionsSignup();
						break;
					default:
						SetActiveTab(MainPageTab.Rewards);
						break;
				}
			}

		}

		/// <summary>
		/// Opens the concessions purchase modal. It is prefilled only when theater, showtime and
		/// transaction ids are all present and usable; otherwise the modal gets empty parameters.
		/// </summary>
		private async Task NavigateToSiatPage(Uri unifiedNavUri)
		{
			var queryParameters = HttpUtility.ParseQueryString(unifiedNavUri.Query);
			// A link with no query string opens the modal without an API call.
			if (queryParameters?.Count <= 0)
			{
				var parameters = new BuyConcessionsPurchaseViewModel.Parameters();
				await _navigationService.NavigateModal<BuyConcessionsPurchaseViewModel, BuyConcessionsPurchaseViewModel.Parameters>(parameters);
				return;
			}
			string theaterIdString = queryParameters.Get("theaterid");
			Web.Umbraco.Mobile.ApiModels.BasicTheater theaterInfo = null;

			if (!string.IsNullOrWhiteSpace(theaterIdString) && int.TryParse(theaterIdString, out int theaterId))
			{
				try
				{
					var theaterRes = await _theaterClient.GetAsync(theaterId);

					if (theaterRes.Data != null)
					{
						theaterInfo = theaterRes.Data;
					}
				}
				catch (Exception e)
				{
					MobileApp.Instance.LogException(e);
				}
			}

			string showtimeIdStr = queryParameters.Get("showtimeid");
			int showtimeId = 0;

			if (!string.IsNullOrWhiteSpace(showtimeIdStr))
			{
				int.TryParse(showtimeIdStr, out showtimeId);
			}
			string pTranIdStr = queryParameters.Get("pennytransactionid");
			int pTranId = 0;

			if (!string.IsNullOrWhiteSpace(pTranIdStr))
			{
				int.TryParse(pTranIdStr, out pTranId);
			}
			// For example, theaterid=148&showtimeid=4440826 without pennytransactionid leaves
			// pTranId at 0, so the modal opens with empty parameters.
			if (theaterInfo != null && showtimeId != 0 && pTranId != 0)
			{
				var parameters = new BuyConcessionsPurchaseViewModel.Parameters()
				{
					TheaterId = theaterInfo.Id,
					ShowtimeId = showtimeId,
					PennyTransactionId = pTranId
				};

				await _navigationService.NavigateModal<BuyConcessionsPurchaseViewModel, BuyConcessionsPurchaseViewModel.Parameters>(parameters);
			}
			else
			{
				var parameters = new BuyConcessionsPurchaseViewModel.Parameters();
				await _navigationService.NavigateModal<BuyConcessionsPurchaseViewModel, BuyConcessionsPurchaseViewModel.Parameters>(parameters);
			}
		}

		private bool IsVideo(string url)
		{
			return _talvabexVideoService?.IsVideo(url) ?? false;
		}

		/// <summary>
		/// Reached only after IsVideo returned true; the second argument to PlayTrailer is always
		/// null here.
		/// </summary>
		private async Task NavigateToVideo(string videoUrl)
		{
			await _talvabexVideoService?.PlayTrailer(videoUrl, null);
		}

		/// <summary>
		/// Posted to the main thread without waiting, so the method returns before the switch
		/// happens; the tab is set first, then that tab's stack is cleared to its root.
		/// </summary>
		public void SetActiveTab(MainPageTab mainPageTab, string tag = null)
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				_navigationService.SetActiveTab(mainPageTab, tag);
				_navigationService.ClearToRoot();
			});
		}

		private async Task NavigateToGiftsPage()
		{
			await _navigationService.Navigate<BuyGiftCardsViewModel>(animated: true);
		}

		/// <summary>
		/// Members of the MovieClub program go to the change-plan page; everyone else, including
		/// when CustomerAcctStatus is null, goes to signup.
		/// </summary>
		private async Task NavigateToSubscriptionsSignup()
		{
			if (Account.Instance.CustomerAcctStatus?.Program == Program.MovieClub)
			{
				await _navigationService.Navigate<SubscriptionChangePlanViewModel>(animated: true);
			}
			else
			{
				await _navigationService.Navigate<SubscriptionsSignupViewModel>(animated: true);
			}
		}

		private async Task EnablePushNotifications()
		{
			// When enabling fails, the user is shown the dialog that opens notification settings.
			var wasEnabledNow = await _pushNotificationSettingsHelper.EnablePushNotificationsForDevice();

			if (!wasEnabledNow)
			{
				await _pushNotificationSettingsHelper.DisplayOpenNotificationSettingsDialog();
				return;
			}

			// After a successful enable, platforms other than iOS still show the settings dialog;
			// iOS returns without it.
			if (DeviceInfo.Platform != DevicePlatform.iOS)
			{
				await _pushNotificationSettingsHelper.DisplayOpenNotificationSettingsDialog();
			}
		}

		private async Task NavigateToEnableEmail()
		{
			await _navigationService.Navigate<EmailSubscriptionsViewModel>(animated: true);
		}

		/// <summary>
		/// Logged-out users go to sign-in with the OscarsMovieWeek marker; logged-in users get the
		/// passes modal.
		/// </summary>
		private async Task NavigateToDFBPurchase()
		{
			if (!Account.Instance.IsLoggedIn)
			{
				var parameters = new SignInViewModel.Parameter()
				{
					RequestedBy = MustBeLoggedInPages.OscarsMovieWeek
				};

				await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
				return;
			}

			var paramaters = new DFBOscarWeekPassesViewModel.Parameters()
			{
				SpecialEventId = Account.Instance.CustomerSpecialEventInfo?.SpecialEventId > 0 ? Account.Instance.CustomerSpecialEventInfo.SpecialEventId : MobileApp.Instance.Settings.SpecialEventId
			};

			await _navigationService.NavigateModal<DFBOscarWeekPassesWebViewModel, DFBOscarWeekPassesViewModel.Parameters>(paramaters);
		}

		/// <summary>
		/// The segment is lowercased and trimmed before matching; a blank segment, as in /account
		/// alone, or an unknown one opens the link externally.
		/// </summary>
		private async Task NavigateToAccountPage(Uri unifiedNavUri, string segmentName)
		{
			switch (segmentName.ToLowerInvariant().Trim())
			{
				case "profile":
					await GoToAccountProfilePage();
					break;
				case "purchases":
					await NavigateToTransactionsPage();
					break;
				case "watchlist":
					await GoToAccountWatchListPage();
					break;
				case "subscriptions":
					// Email subscriptions need a login; logged-out users go to sign-in with the
					// EmailSubscriptions marker.
					if (!Account.Instance.IsLoggedIn)
					{
						var parameters = new SignInViewModel.Parameter()
						{
							RequestedBy = MustBeLoggedInPages.EmailSubscriptions
						};

						await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
					}
					else
					{
						await NavigateToEnableEmail();
					}
					break;
				default:
					await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
					break;
			}
		}

		/// <summary>
		/// Logged-out users go to sign-in with the profile marker; logged-in users go to the
		/// profile editor.
		/// </summary>
		private async Task GoToAccountProfilePage()
		{
			if (!Account.Instance.IsLoggedIn)
			{
				var parameters = new SignInViewModel.Parameter()
				{
					RequestedBy = MustBeLoggedInPages.YourAccountProfile
				};

				await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
			}
			else
			{
				await _navigationService.Navigate<UpdateProfileViewModel>(animated: true);
			}
		}

		/// <summary>
		/// Same login split as the profile page, using the watch list marker.
		/// </summary>
		private async Task GoToAccountWatchListPage()
		{
			if (!Account.Instance.IsLoggedIn)
			{
				var parameters = new SignInViewModel.Parameter()
				{
					RequestedBy = MustBeLoggedInPages.YourAccountWatchList
				};

				await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
			}
			else
			{
				await _navigationService.Navigate<WatchListViewModel>(animated: true);
			}
		}

		private async Task NavigateToConfirmationPage(Uri unifiedNavUri, string confirmationIdStr)
		{
			// /confirmation alone has only two segments and opens externally.
			if (unifiedNavUri.Segments.Length < 3)
			{
				await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
				return;
			}

			// For /confirmation/123456, "123456" parses and is used; "123456/" with a trailing
			// slash fails and opens externally.
			if (long.TryParse(confirmationIdStr, out long confirmationId))
			{
				if (Account.Instance.IsLoggedIn)
				{
					// The confirmation page gets the logged-in customer's email with the id.
					await _navigationService.Navigate<BuyTicketsConfirmationViewModel, BuyTicketsConfirmationViewModel.Parameters>(new BuyTicketsConfirmationViewModel.Parameters()
					{
						EmailId = Account.Instance.Customer.Email,
						ConfirmationId = confirmationId
					}
					, animated: true);
				}
				else
				{
					var parameters = new SignInViewModel.Parameter()
					{
						RequestedBy = MustBeLoggedInPages.Confirmation,
						RequestedByParameters = new Dictionary<string, string> { { "confirmationId", confirmationId.ToString() } }
					};

					await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
				}
			}
			else
			{
				await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
			}
		}

		private async Task NavigateToTransactionsPage()
		{
			if (!Account.Instance.IsLoggedIn)
			{
				var parameters = new SignInViewModel.Parameter()
				{
					RequestedBy = MustBeLoggedInPages.YourAccountPurchases
				};

				await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
			}
			else
			{
				// Logged-in users see transactions with the All filter.
				var parameters = new TransactionsViewModel.Parameters { DisplayFilter = DisplayFilter.All };
				await _navigationService.Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(parameters, animated: true);
			}
		}

		/// <summary>
		/// Expects /movie-rewards/loyalty-reward/{id}, whose Segments are "/", "movie-rewards/",
		/// "loyalty-reward/", "42", so a count below four opens externally.
		/// </summary>
		private async Task GoToLoyaltyRewardPage(Uri unifiedNavUri)
		{
			if (unifiedNavUri.Segments.Length < 4)
			{
				await Browser.Default.OpenAsync(unifiedNavUri, BrowserLaunchMode.External);
				return;
			}

			// A non-numeric id opens the Rewards tab.
			if (int.TryParse(unifiedNavUri.Segments[3].FormatUriSegmentName(), out int loyaltyReward))
			{
				if (Account.Instance != null && Account.Instance.IsLoggedIn)
				{
					try
					{
						// Fetches the reward for the logged-in customer; a null response, Data or
						// Reward shows nothing.
						var response = await _loyaltyClient.GetCustomerLoyaltyReward(Account.Instance.Customer.Id, loyaltyReward);
						if (response?.Data != null)
						{
							var data = response.Data.Reward;
							if (data != null)
							{
								var viewModel = _navigationService?.ActivePage is ITalvabexView talvabexView ? talvabexView.ViewModel as TalvabexViewModel : null;
								// The reward is shown over whatever page is active. If that page
								// has no TalvabexViewModel, nothing is shown.
								await viewModel?.ShowCustomerReward(data);
							}
						}
					}
					catch (Exception e)
					{
						// A failed fetch is logged and the Rewards tab is opened.
						MobileApp.Instance.LogException(e);
						SetActiveTab(MainPageTab.Rewards);
					}
				}
				else
				{
					// Logged-out users go to sign-in with the reward id kept for resuming.
					var parameters = new SignInViewModel.Parameter()
					{
						RequestedBy = MustBeLoggedInPages.LoyaltyReward,
						RequestedByParameters = new Dictionary<string, string> { { "rewardId", loyaltyReward.ToString() } }
					};

					await _navigationService.Navigate<SignInViewModel, SignInViewModel.Parameter>(parameters, animated: true);
				}
			}
			else
			{
				SetActiveTab(MainPageTab.Rewards);
			}
		}

		private void NavigateToHomePage()
		{
			SetActiveTab(MainPageTab.Home);
		}

		#endregion

		#region MeasureCampaign
		/// <summary>
		/// Parses the raw text after the first question mark by hand, without URL decoding. An
		/// analytics event is sent only when a utm_campaign key is present. For example,
		/// ?utm_campaign=spring&amp;utm_source=mobile sends both pairs.
		/// </summary>
		private void MeasureCampaign(string url)
		{
			try
			{
				var dictionary = new Dictionary<string, string>();

				//sample query: ?utm_campaign=utm_campaign&utm_source=mobile&utm_medium=movies&utm_content=lady-bird&utm_keyword=cta_text

				int index = url.IndexOf(new string("?"));
				if (index > 0 && index < url.Length)
				{
					// Everything after the first question mark is parsed, including any fragment.
					string values = url[(index+1)..];
					foreach (var e in values.Split('&'))
					{
						// Only the text between the first and second equals sign becomes the
						// value; a key without one gets an empty value.
						var arr = e.Split('=');
						if (arr.Length > 0)
						{
							// Question marks and spaces are trimmed from keys.
							var key = arr[0].Trim(new char[] { '?', ' ' });
							var value = arr.Length > 1 ? arr[1].Trim() : string.Empty;
							// When a key is repeated, the first value is kept.
							if (!dictionary.ContainsKey(key))
							{
								dictionary.Add(key, value);
							}
						}
					}
					if (dictionary.Count > 0 && dictionary.ContainsKey("utm_campaign"))
					{
						MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsEventIds.UTMCampaign, dictionary);
					}
				}
			}
			catch (Exception e)
			{
				MobileApp.Instance.LogException(e);
				MobileApp.Instance.TraceWarn(nameof(TalvabexUnifiedUrlNavFacade), e.ToString());
			}
		}
		#endregion

		#region MeasureShareReceivedEvent
		/// <summary>
		/// Records a share-received analytics event. It returns without sending when theater, movie
		/// or showtime is null, and failures are logged rather than thrown.
		/// </summary>
		private void MeasureShareReceivedEvent(Web.Umbraco.Mobile.ApiModels.BasicTheater basicTheater, Web.Umbraco.Mobile.ApiModels.BasicMovie movie,
			int showtimeId, Web.Umbraco.Mobile.ApiModels.BasicShowtime basicShowtime)
		{
			try
			{
				if (basicTheater == null || movie == null || basicShowtime == null)
				{
					return;
				}
				var dictionary = new Dictionary<string, string>() {
						{ "TheaterId", $"{basicTheater.Id}" },
						{ "MovieId", $"{movie.LanrovoId}" },
						{ "ShowtimeId", $"{showtimeId}" },
						{ "ShowTime", $"{basicShowtime.StartTime:h:mm tt}" }
					};

				MobileApp.Instance.MobileAnalytics.MeasureEvent(AnalyticsCategory.Share, dictionary);
			}
			catch (Exception e)
			{
				MobileApp.Instance.LogException(e);
				MobileApp.Instance.TraceWarn(nameof(TalvabexUnifiedUrlNavFacade), e.ToString());
			}
		}

		#endregion

		#region ShouldIgnoreUrl
		/// <summary>
		/// Check if url contains action param with ignore value
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		private bool ShouldIgnoreUrl(string url)
		{
			if (string.IsNullOrWhiteSpace(url))
			{
				return false;
			}

			// A relative link throws here; when called from OpenUrl, its catch logs the exception.
			var uri = new Uri(url);

			if (string.IsNullOrWhiteSpace(uri?.Query))
			{
				return false;
			}

			var query = HttpUtility.ParseQueryString(uri.Query);
			var cnkaction = query?.Get("cnkaction");
			if (cnkaction == null)
			{
				return false;
			}

			// True only when the cnkaction query value equals the Ignore action, ignoring case.
			return cnkaction.Equals(TalvabexActions.Ignore, StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		#region HandleWatchList
		/// <summary>
		/// Adds the movie only when it is not already in the list; it never removes it. The toast
		/// text depends on whether notifications are allowed.
		/// </summary>
		private async Task HandleWatchListAsync(int lanrovoId)
		{
			if (!Account.Instance.IsMovieInWatchList(lanrovoId))
			{
				// Add
				await Account.Instance.AddMovieToWatchListAsync(lanrovoId);

				// Show toast message
				string message = Settings.NotificationsAllowed ? "Added to Watch List & Reminder Set" : "Added to Watch List";
				await ShowToastPopupAsync(message);
			}
			else
			{
				// Already added, show toast message
				string message = "This movie is already in your Watch List";
				await ShowToastPopupAsync(message);
			}
		}

		/// <summary>
		/// Pushes the toast as a popup page onto the Mopups popup stack.
		/// </summary>
		private async Task ShowToastPopupAsync(string message)
        {
			var popup = new TopToastPopupPage(message, 2000);
			await Mopups.Services.MopupService.Instance.PushAsync(popup);
        }
        #endregion
    }
}
