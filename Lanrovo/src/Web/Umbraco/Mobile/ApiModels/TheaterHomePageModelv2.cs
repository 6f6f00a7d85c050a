/*
 * Variant of TheaterHomePageModel that replaces the flat Showtime list with ShowtimesByMovieId
 * groups, each split by print type, and adds a Discounts list.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterHomePageModelv2
    {
        public Theater Theater { get; set; }
        public float Distance { get; set; }
        public List<FeaturedItem> FeaturedItems { get; set; }
        public List<int> MoviesForShowDate { get; set; }
        public List<BasicMovie> Movies { get; set; }
        public List<ShowtimesByMovieId> ShowtimesByMovieIds { get; set; }
        public List<DateTime> ShowtimeDates { get; set; }
        public List<Discount> Discounts { get; set; }
        /// <summary>
        /// All six lists start empty; the ShowtimesByPrintType list inside each ShowtimesByMovieId
        /// is not created by that type and must be assigned.
        /// </summary>
        public TheaterHomePageModelv2()
        {
            Movies = new List<BasicMovie>();
            ShowtimesByMovieIds = new List<ShowtimesByMovieId>();
            ShowtimeDates = new List<DateTime>();
            MoviesForShowDate = new List<int>();
            FeaturedItems = new List<FeaturedItem>();
            Discounts = new List<Discount>();
        }
    }
}
