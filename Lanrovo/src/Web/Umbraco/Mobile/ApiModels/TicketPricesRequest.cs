/*
 * Bundles the customer, theater, movie and showtime identifiers with a show date and print type
 * name as one request.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TicketPricesRequest
    {
        public int CustomerId { get; set; }
        public int TheaterId { get; set; }
        public int MovieId { get; set; }
        public int ShowtimeId { get; set; }
        public DateTime Showdate { get; set; }
        public string PrintTypeName { get; set; }
    }
}
