/*
 * Links a showtime to a theater and a LanrovoMovieId with its start time, plus the Id of a linked
 * showtime.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ShowtimeByTrailer
    {
        public int TheaterId { get; set; }
        public int ShowtimeId { get; set; }
        public int LanrovoMovieId { get; set; }
        public DateTime ShowTime { get; set; }
        public int LinkedShowtimeId { get; set; }
    }
}
