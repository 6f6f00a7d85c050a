/*
 * Describes one showtime on a ticket confirmation: movie and auditorium, print type and
 * attributes, tickets bought, discount, concessions, genre and rating, and the linked showtime id.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfirmationShowtime
    {
        public string Title { get; set; }
        public DateTime StartTime { get; set; }
        public string PrintType { get; set; }
        public List<PrintAttribute> PrintAttributes { get; set; }
        public List<ConfirmationTicket> Tickets { get; set; }
        /// <summary>
        /// Discount is null when no discount object is assigned, and TotalDiscountAmount then
        /// defaults to zero.
        /// </summary>
        public Discount Discount { get; set; }
        public decimal TotalDiscountAmount { get; set; }
        public bool IsVr { get; set; }
        public string VrArrivalTimeShort { get; set; }
        public string MovieImageUrl { get; set; }
        public List<ConcessionItem> ConcessionItems { get; set; }
        public int MovieId { get; set; }
        public int AuditoriumNumber { get; set; }
        public string AuditoriumName { get; set; }
        public string ConcessionFulfillmentMessage { get; set; }
        public string ConcessionDeliveryMessage { get; set; }
        public int ShowTimeId { get; set; }
        public string Genre { get; set; }
        public string Rating { get; set; }
        public int LinkedShowTimeId { get; set; }

        /// <summary>
        /// The lists are created empty so tickets, print attributes and concession items can be
        /// appended without null checks.
        /// </summary>
        public ConfirmationShowtime()
        {
            PrintAttributes = new List<PrintAttribute>();
            Tickets = new List<ConfirmationTicket>();
            ConcessionItems = new List<ConcessionItem>();
        }
    }
}
