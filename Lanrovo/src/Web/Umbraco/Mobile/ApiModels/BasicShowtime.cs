/*
 * Describes one showtime: its start, seating config, status, seat counts, a linked showtime id and
 * a VR flag; unset ints default to zero.
 */
using Lanrovo.Framework.Enums.Showtime;
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class BasicShowtime
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public int SeatingConfigId { get; set; }
        public StatusType Status { get; set; }
        public int SeatsAvailable { get; set; }
        public int TotalSeats { get; set; }
        public int LinkedShowtimeId { get; set; }
        public bool IsVR { get; set; }
    }
}
