/*
 * Gathers a movie details page: theater, movie, showtime dates, showtimes grouped by print type,
 * nearby theaters' showtimes, a pass restriction flag and a discount.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieDetailsPageModel
    {
        public BasicTheater Theater { get; set; }

        public Movie Movie { get; set; }

        public List<DateTime> ShowtimeDates { get; set; }

        public bool PassRestricted { get; set; }

        public List<ShowtimesByPrintType> Showtimes { get; set; }

        public List<NearbyShowtimes> NearbyShowtimes { get; set; }

        public Discount Discount { get; set; }

        /// <summary>
        /// The lists start empty; Theater, Movie and Discount stay null until set.
        /// </summary>
        public MovieDetailsPageModel()
        {
            ShowtimeDates = new List<DateTime>();
            Showtimes = new List<ShowtimesByPrintType>();
            NearbyShowtimes = new List<ApiModels.NearbyShowtimes>();
        }
    }
}
