/*
 * Builds the web ticket-selector URL for one theater and showtime, and offers static tests that
 * classify URLs by substring, plus a query-string parser. Either constructor fixes the theater,
 * showtime and LanrovoId that GetPurchaseUrl later reads. GetPurchaseUrl first checks the app
 * setting, then builds the shared query and, for a logged-in customer, appends the customer id and
 * escaped token. The base address comes from GetAddress, where a set GlobalWebAddress takes
 * precedence over the customer client's address.
 */
using System.Text;
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.Helpers
{
    public class BuyTicketsUrlHelper
    {
        /// <summary>
        /// Gets the current theater.
        /// </summary>
        /// <value>The theater.</value>
        public BasicTheater Theater { get; protected set; }

        /// <summary>
        /// Gets the current movie.
        /// </summary>
        /// <value>The movie.</value>
        public BasicMovie Movie { get; protected set; }

        /// <summary>
        /// Gets the current showtime.
        /// </summary>
        /// <value>The showtime.</value>
        public BasicShowtime Showtime { get; protected set; }

        /// <summary>
        /// Gets the selected print type name.
        /// </summary>
        /// <value>The name of the print type.</value>
        public string PrintTypeName { get; protected set; }

        /// <summary>
        /// Gets the ticket type line items.
        /// </summary>
        /// <value>The ticket type line items.</value>
        public List<BuyTicketsLineItemViewModel> TicketTypeLineItems { get; protected set; }

        /// <summary>
        /// Set only by the trailer constructor; the other constructor leaves it null.
        /// </summary>
        public ShowtimeByTrailer TrailerShowtime { get; protected set; }

        /// <summary>
        /// Fills the LanrovoMovieId query parameter, taken from Movie or from the trailer showtime,
        /// since the trailer constructor leaves Movie null.
        /// </summary>
        public int LanrovoId { get;protected set; }

        /// <summary>
        /// Movie must be non-null because its LanrovoId is read here; TicketTypeLineItems is not
        /// assigned by this constructor and stays null.
        /// </summary>
        public BuyTicketsUrlHelper(BasicTheater theater, BasicMovie movie, BasicShowtime showtime, string printTypeName, List<BuyTicketsLineItemViewModel> ticketTypeLineItems)
        {
            this.Theater = theater;
            this.Movie = movie;
            this.Showtime = showtime;
            this.PrintTypeName = printTypeName;
            this.LanrovoId = this.Movie.LanrovoId;
        }

        public BuyTicketsUrlHelper(BasicTheater theater, ShowtimeByTrailer showtime)
        {
            this.Theater = theater;
            this.TrailerShowtime = showtime;
            this.LanrovoId = showtime.LanrovoMovieId;
            // The trailer showtime carries only ids and a start time, so a BasicShowtime is built
            // with zero seat counts and Saleable status; the URL builder reads only StartTime, Id
            // and LinkedShowtimeId from it.
            this.Showtime = new BasicShowtime
            {
                Id = showtime.ShowtimeId,
                StartTime = showtime.ShowTime,
                LinkedShowtimeId = showtime.LinkedShowtimeId,
                SeatingConfigId = 0,
                Status = Lanrovo.Framework.Enums.Showtime.StatusType.Saleable,
                SeatsAvailable = 0,
                TotalSeats = 0,
                IsVR = false // we need to default to non-vr format
            };
        }

        /// <summary>
        /// Returns false only when the app instance and its settings both exist and
        /// UseWebTicketSelector is explicitly false; a missing instance or missing settings count
        /// as enabled. The disabled case is logged as an exception but nothing is thrown.
        /// </summary>
        private bool CheckWebTicketSelector()
        {
            var mobileApp = MobileApp.Instance;
            if (mobileApp != null)
            {
                if (mobileApp.Settings?.UseWebTicketSelector == false)
                {
                    mobileApp?.LogException(new Exception("Mobile App UseWebTicketSelector was false"));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty result means the selector is turned off. Logged-out users get the common URL;
        /// logged-in users get it with their credentials appended.
        /// </summary>
        public string GetPurchaseUrl(bool scanCC = false)
        {
            if (!CheckWebTicketSelector())
            {
                return string.Empty;
            }
            var platform = MobileApp.Instance.Platform;
            var customer = Account.Instance.Customer;
            if (!Account.Instance.IsLoggedIn)
            {
                return GetCommonWebTicketSelectorUrl(platform, scanCC);
            }
            return GetWebTicketSelectorUrlForLoggedInUser(customer.Id, platform, scanCC);
        }

        private string GetWebTicketSelectorUrlForLoggedInUser(int customerId, Lanrovo.Framework.Enums.Mobile.Platform platform, bool scanCC)
        {
            var stringBuilder = new StringBuilder(GetCommonWebTicketSelectorUrl(platform, scanCC));
            // Credentials are appended only for a positive id and a non-empty token; otherwise a
            // logged-in user gets the same URL as a guest. The token is escaped so characters such
            // as '+', '/' or '=' survive inside the query.
            if (customerId > 0)
            {
                if (!string.IsNullOrEmpty(AuthenticatedServiceClient.Token?.Token))
                {
                    stringBuilder.AppendFormat("&CustomerId={0}&Token={1}", customerId, AuthenticatedServiceClient.Token.Token.EscapeData());
                }
            }

            return stringBuilder.ToString();
        }

        private string GetCommonWebTicketSelectorUrl(Lanrovo.Framework.Enums.Mobile.Platform platform, bool scanCC)
        {
            // A null address yields an empty builder, so the URL then starts at the path. Example:
            // theater 12, movie 345, showtime 678, light theme and no card scan give
            // "TheaterId=12&LanrovoMovieId=345&...&ShowtimeId=678&...&ScanCC=0&Theme=1". The start
            // time uses the sortable "s" pattern; Theme is 2 for any theme other than light, and
            // also when App.Current is null.
            var stringBuilder = new StringBuilder(GetAddress());
            stringBuilder.AppendFormat("/TicketSeatMap/Mobile?TheaterId={0}&LanrovoMovieId={1}&Showtime={2}&ShowtimeId={3}&PlatformId={4}&ScanCC={5}&Theme={6}&LinkedShowtimeId={7}",
                this.Theater.Id,
                LanrovoId,
                this.Showtime.StartTime.ToString("s"),
                this.Showtime.Id,
                (int)platform,
                scanCC ? 1 : 0,
                App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2, 
                this.Showtime.LinkedShowtimeId);

            return stringBuilder.ToString();
        }

        public static string GlobalWebAddress { get; set; }

        public static string GetAddress()
        {
            // A null or empty override falls back to the resolved customer client's address; if no
            // client is resolved, the result is null.
            if (string.IsNullOrEmpty(GlobalWebAddress))
            {
                return ServiceHelper.GetService<ICustomerClient>()?.GetServiceAddressForCall();
            }
            return GlobalWebAddress;
        }

        /// <summary>
        /// This is an ordinal, case-sensitive substring test; a null url throws.
        /// </summary>
        public static bool IsConfirmarionRedirectUrl(string url)
        {
            if (url.Contains("mobileappconfirmation.aspx"))
            {
                return true;
            }
            return false;
        }
        
        public static bool IsRefundConfirmationUrl(string url)
        {
            if (url.Contains("Confirmation/"))
            {
                return true;
            }
            return false;
        }
        
        public static bool IsRefundCancelledUrl(string url)
        {
            if (url.Contains("account/purchase"))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// These tests ignore case but need the term after the first character, because an index of
        /// 0 does not count; a null url throws.
        /// </summary>
        public static bool IsTicketSelectorMapUrl(string url)
        {
            return url.IndexOf("ticketseatmap", StringComparison.CurrentCultureIgnoreCase) > 0;
        }

        public static bool IsConcessionsUrl(string url)
        {
            return url.IndexOf("concessions", StringComparison.CurrentCultureIgnoreCase) > 0;
        }

        public static bool IsShoppingCartUrl(string url)
        {
            return url.IndexOf("shoppingcart", StringComparison.CurrentCultureIgnoreCase) > 0;
        }

        /// <summary>
        /// Also true for any URL that IsSeatSwapMoviesyUrl matches, because
        /// "seatSwapCompleteMovies" contains "movies" when case is ignored.
        /// </summary>
        public static bool IsBrowseMoviesUrl(string url)
        {
            return url.IndexOf("movies", StringComparison.CurrentCultureIgnoreCase) > 0;
        }
        
        public static bool IsSeatSwapTicketHistoryUrl(string url)
        {
            return url.IndexOf("seatSwapCompletePurchaseHistory", StringComparison.CurrentCultureIgnoreCase) > 0;
        }
        
        public static bool IsSeatSwapMoviesyUrl(string url)
        {
            return url.IndexOf("seatSwapCompleteMovies", StringComparison.CurrentCultureIgnoreCase) > 0;
        }

        public static bool IsCancelSeatSwapUrl(string url)
        {
            return url.IndexOf("seatSwapCancel", StringComparison.CurrentCultureIgnoreCase) > 0;
        }

        /// <summary>
        /// Each key and value is unescaped after splitting, so an encoded '&amp;' or '=' stays
        /// inside its value. Repeated keys throw, because Add rejects duplicates; parts without '='
        /// are skipped. A value holding '=' keeps only the text up to the next '='.
        /// </summary>
        public static Dictionary<string, string> GetUrlQueryParams(string url)
        {
            // A relative or malformed url throws UriFormatException, since this Uri constructor
            // needs an absolute URI.
            var queryParams = new Dictionary<string, string>();
            var myUri = new Uri(url);
            // Every '?' is removed, not only the leading one; an empty query becomes one empty
            // part, which the length check skips. Example: "?a=1&b" gives a mapped to "1", and b
            // is dropped.
            var queries = myUri.Query.Replace("?", "").Split('&');
            foreach (var query in queries)
            {
                var keyVal = query.Split('=');
                if (keyVal.Length < 2)
                {
                    continue;
                }
                queryParams.Add(Uri.UnescapeDataString(keyVal[0]), Uri.UnescapeDataString(keyVal[1]));
            }
            return queryParams;
        }
    }
}
