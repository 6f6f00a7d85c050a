/*
 * Lists one theater's showtimes for a movie, grouped by print type, with a pass restriction flag
 * and a discount; only Showtimes is created empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieShowTimes
    {
        public MovieShowTimes()
        {
            Showtimes = new List<ShowtimesByPrintType>();
        }
        public BasicTheater Theater { get; set; }

        public bool PassRestricted { get; set; }

        public List<ShowtimesByPrintType> Showtimes { get; set; }

        public Discount Discount { get; set; }
    }
}
