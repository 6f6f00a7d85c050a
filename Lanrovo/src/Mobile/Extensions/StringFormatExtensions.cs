using System;
using System.Linq;

namespace Lanrovo.Mobile.Extensions
{
    public static class StringFormatExtensions
    {
        /// <summary>
        /// Orders a list of seats by row, then by seat number: "B2, A10, A2" gives "A2, A10, B2".
        /// With spaceAfterSeparator the seats are joined by the separator and a space.
        /// </summary>
        public static string TicketSeatsOrdered(this string seats, char separator, bool spaceAfterSeparator)
        {
            var ordered = seats.Split(separator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .OrderBy(seat => new string(seat.TakeWhile(c => !char.IsDigit(c)).ToArray()))
                .ThenBy(seat => int.TryParse(new string(seat.SkipWhile(c => !char.IsDigit(c)).ToArray()), out int number) ? number : 0);

            return string.Join(spaceAfterSeparator ? separator + " " : separator.ToString(), ordered);
        }

        /// <summary>
        /// A web page opened in the app may track the visit only when the member allows it; the
        /// flag is then added to its query. Without consent the URL is left as it is.
        /// </summary>
        public static string AppendTrackingQueryString(this string url, bool isTrackingAllowed)
        {
            return isTrackingAllowed ? url.AppendQueryParameter("trackingallowed", "true") : url;
        }

        /// <summary>
        /// Hands the app's Optimizely user id to the web page, so both bucket the member alike.
        /// </summary>
        public static string AppendOptimizelyIdString(this string url, string optimizelyUserId)
        {
            return string.IsNullOrWhiteSpace(optimizelyUserId) ? url : url.AppendQueryParameter("optimizelyuserid", optimizelyUserId);
        }

        /// <summary>
        /// The Optimizely user id of a signed-in member is the customer id, without surrounding
        /// spaces.
        /// </summary>
        public static string FormatOptimzelyUserId(this string customerId)
        {
            return customerId?.Trim();
        }

        static string AppendQueryParameter(this string url, string name, string value)
        {
            return $"{url}{(url.Contains('?') ? "&" : "?")}{name}={Uri.EscapeDataString(value)}";
        }
    }
}
