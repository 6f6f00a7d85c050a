/*
 * Builds the URLs that start a ticket purchase in a web view and classifies the URLs that the web
 * view later visits. An instance holds the theater, movie, showtime, print type and line items.
 * GetPurchaseUrl picks the web seat-map selector or the legacy TicketSelector.aspx page by a
 * setting, and adds the customer id and token for a logged-in account. Both URL forms start from
 * GetAddress. The static predicates match substrings, and GetUrlQueryParams turns a query string
 * into a dictionary.
 */
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.ViewModels
{
    public class BuyTicketsUrlHelpers
    {
        public BasicTheater Theater { get; protected set; }
        public BasicMovie Movie { get; protected set; }
        public BasicShowtime Showtime { get; protected set; }
        public string PrintTypeName { get; protected set; }
        public List<BuyTicketsLineItemViewModel> TicketTypeLineItems { get; protected set; }


        public BuyTicketsUrlHelpers(BasicTheater theater, BasicMovie movie, BasicShowtime showtime, string printTypeName, List<BuyTicketsLineItemViewModel> ticketTypeLineItems)
        {
            Theater = theater;
            Movie = movie;
            Showtime = showtime;
            PrintTypeName = printTypeName;
            TicketTypeLineItems = ticketTypeLineItems;
        }

        /// <summary>
        /// scanCC is sent as 1 or 0 in either URL form.
        /// </summary>
        public string GetPurchaseUrl(bool scanCC = false)
        {
            string purchaseUrl = string.Empty;
            if (MobileApp.Instance.Settings.UseWebTicketSelector)
            {
                purchaseUrl = Account.Instance.IsLoggedIn ? GetWebTicketSelectorUrlForLoggedInUser(Account.Instance.Customer.Id, MobileApp.Instance.Platform, scanCC) : GetCommonWebTicketSelectorUrl(MobileApp.Instance.Platform, scanCC);
            }
            else
            {
                purchaseUrl = Account.Instance.IsLoggedIn ? GetLegacyPurchaseUrlForLoggedInUser(Account.Instance.Customer.Id, Account.Instance.Customer.Email, MobileApp.Instance.Platform, scanCC) : GetLegacyCommonPurchaseUrl(MobileApp.Instance.Platform, scanCC);
            }

            return purchaseUrl;
        }
        private string GetLegacyPurchaseUrlForLoggedInUser(int customerId, string email, Platform platform, bool scanCC)
        {
            // Appends the escaped email, the escaped auth token and the customer id to the guest
            // legacy URL. Token is dereferenced without a check, so a null token makes this throw.
            return GetLegacyCommonPurchaseUrl(platform, scanCC) + string.Format("&user_email={0}&token={1}&customer_id={2}", email.EscapeData(), AuthenticatedServiceClient.Token.Token.EscapeData(), customerId);
        }

        private string GetLegacyCommonPurchaseUrl(Platform platform, bool scanCC)
        {
            // Showtime is written with the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss. Theme is 1
            // for the light theme and 2 otherwise, including when App.Current is null.
            string purchaseUrl = string.Format("{0}/TicketSelector.aspx?movie_id={1}&movie_title={2}&print_type={3}&seating_id={4}&showtime={5}&showtime_id={6}&site_type=mobile_app&platform_id={7}&theater_id={8}&scancc={9}&theme={10}",
                                  GetAddress(),
                                  Movie.LanrovoId,
                                  Movie.Title.EscapeData(),
                                  PrintTypeName.EscapeData(),
                                  Showtime.SeatingConfigId,
                                  Showtime.StartTime.ToString("s"),
                                  Showtime.Id,
                                  ((int)platform),
                                  Theater.Id,
                                  scanCC ? 1 : 0,
                                  App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2);

            // Only items with Count above zero add a
            // product_id/product_variant_id/quantity/catalog_id group. Two ticket types with
            // counts 2 and 1 repeat the group twice, and a null list adds nothing.
            if (TicketTypeLineItems != null)
            {
                foreach (var item in TicketTypeLineItems)
                {
                    if (item.Count > 0)
                    {
                        purchaseUrl += string.Format("&product_id={0}&product_variant_id={1}&quantity={2}&catalog_id={3}",
                        item.PriceInfo.ProductId,
                        item.PriceInfo.VariantId,
                        item.Count,
                        item.PriceInfo.CatalogId);
                    }
                }
            }
            return purchaseUrl;
        }

        private string GetWebTicketSelectorUrlForLoggedInUser(int customerId, Platform platform, bool scanCC)
        {
            string purchaseUrl = GetCommonWebTicketSelectorUrl(platform, scanCC);
            // The customer id and token are added only when the id is positive and a token is
            // present. Otherwise the URL is the same as the guest one.
            if (customerId > 0)
            {
                if(!string.IsNullOrEmpty(AuthenticatedServiceClient.Token?.Token))
                {
                    purchaseUrl += string.Format("&CustomerId={0}&Token={1}", customerId, AuthenticatedServiceClient.Token.Token.EscapeData());
                }
            }

            return purchaseUrl;
        }

        private string GetCommonWebTicketSelectorUrl(Platform platform, bool scanCC)
        {
            string ticketSelectorUrl = string.Format("{0}/TicketSeatMap/Mobile?TheaterId={1}&LanrovoMovieId={2}&Showtime={3}&ShowtimeId={4}&PlatformId={5}&ScanCC={6}&Theme={7}&LinkedShowtimeId={8}",
                                  GetAddress(),
                                  Theater.Id,
                                  Movie.LanrovoId,
                                  Showtime.StartTime.ToString("s"),
                                  Showtime.Id,
                                  ((int)platform),
                                  scanCC ? 1 : 0,
                                  App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2,
                                  Showtime.LinkedShowtimeId);

            return ticketSelectorUrl;
        }

        /// <summary>
        /// This value is static and shared by all instances. While it is null or empty, GetAddress
        /// asks the customer client for the service address.
        /// </summary>
        public static string GlobalWebAddress { get; set; } = null;
        public static string GetAddress()
        {
            if (string.IsNullOrEmpty(BuyTicketsUrlHelpers.GlobalWebAddress))
            {
                var customerClient = ServiceHelper.GetService<Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces.ICustomerClient>();
                if (customerClient != null)
                {
                    // A missing client or a null address gives an empty string, so the built URLs
                    // then start with "/".
                    return customerClient.GetServiceAddressForCall() ?? string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return BuyTicketsUrlHelpers.GlobalWebAddress;
            }
        }


        public static bool IsConfirmarionRedirectUrl(string url)
        {
            // This check is case-sensitive, unlike the IndexOf checks below.
            return url.Contains("mobileappconfirmation.aspx");
        }

        public static bool IsRefundConfirmationUrl(string url)
        {
            return url.Contains("Confirmation/");
        }

        public static bool IsRefundCancelledUrl(string url)
        {
            return url.Contains("account/purchase");
        }

        public static bool IsTicketSelectorMapUrl(string url)
        {
            // The IndexOf checks ignore case under the current culture and require a position
            // above zero, so a match at the very start of the string counts as no match.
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

        public static bool IsBrowseMoviesUrl(string url)
        {
            // "movies" also occurs inside "seatSwapCompleteMovies", so this returns true for that
            // URL as well.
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

        public static Dictionary<string, string> GetUrlQueryParams(string url)
        {
            var htmlNames = new Dictionary<string, string>();

            // Each key and value is unescaped after splitting, so an escaped '&' or '=' stays
            // inside its value.
            var urlUri = new Uri(url);
            foreach (var param in urlUri.Query.Replace("?", "").Split("&"))
            {
                var paramAry = param.Split("=");
                htmlNames.Add(Uri.UnescapeDataString(paramAry[0]), Uri.UnescapeDataString(paramAry[1]));
            }

            return htmlNames;
        }

    }
}
