/*
 * Summarises one purchase: the movie and theater as basic models, showtime, transaction date,
 * amount, ticket quantity and type, and a long confirmation number.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Purchase
    {
        public string Title { get; set; }
        public BasicMovie Movie { get; set; }
        public DateTime Showtime { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public BasicTheater Theater { get; set; }
        public long Confirmation { get; set; }
        public int Quantity { get; set; }
        public string TicketType { get; set; }
    }
}
