/*
 * Pairs one theater with its pass restriction flag and its showtimes grouped by print type; the
 * showtime list starts empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class NearbyShowtimes
    {
        public BasicTheater Theater { get; set; }

        public bool PassRestricted { get; set; }

        public List<ShowtimesByPrintType> Showtimes { get; set; }

        public NearbyShowtimes()
        {
            Showtimes = new List<ShowtimesByPrintType>();
        }
    }
}
