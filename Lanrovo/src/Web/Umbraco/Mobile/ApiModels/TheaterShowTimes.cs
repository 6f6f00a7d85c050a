/*
 * Movies, showtimes grouped by movie, and discounts, the same groups TheaterHomePageModelv2
 * carries but without theater or page data; all three lists start empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterShowTimes
    {
        public List<BasicMovie> Movies { get; set; }
        public List<ShowtimesByMovieId> ShowtimesByMovieIds { get; set; }
        public List<Discount> Discounts { get; set; }
        public TheaterShowTimes()
        {
            Movies = new List<BasicMovie>();
            ShowtimesByMovieIds = new List<ShowtimesByMovieId>();
            Discounts = new List<Discount>();
        }
    }
}
