/*
 * Condenses a showtime for a confirmation summary. Instead of lists it carries SeatsString and
 * ConcessionsString text plus a TotalTickets count, along with the movie, auditorium, VR arrival
 * and concession message fields. It has no constructor, so its strings start null.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfirmationShowtimeMini
    {
        public string Title { get; set; }
        public DateTime StartTime { get; set; }
        public string PrintType { get; set; }
        public bool IsVr { get; set; }
        public string VrArrivalTimeShort { get; set; }
        public string MovieImageUrl { get; set; }
        public string MovieStillLargeImageUrl { get; set; }
        public string ConcessionsString { get; set; }
        public string ConcessionImageUrl { get; set; }
        public string SeatsString { get; set; }
        public int MovieId { get; set; }
        public string Genre { get; set; }
        public string AuditoriumName { get; set; }
        public string ConcessionFulfillmentMessage { get; set; }
        public string ConcessionDeliveryMessage { get; set; }
        public int ShowTimeId { get; set; }
        public int LinkedShowTimeId { get; set; }
        public int TotalTickets { get; set; }
    }
}
