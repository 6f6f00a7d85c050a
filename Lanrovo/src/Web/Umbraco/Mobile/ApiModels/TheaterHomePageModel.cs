/*
 * Theater home page data: the theater and its distance, featured items, movies, a flat Showtime
 * list, available dates, and MoviesForShowDate as a list of integers.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterHomePageModel
    {
        public Theater Theater { get; set; }
        public float Distance { get; set; }
        public List<FeaturedItem> FeaturedItems { get; set; }
        public List<int> MoviesForShowDate { get; set; }
        public List<BasicMovie> Movies { get; set; }
        public List<Showtime> Showtimes { get; set; }
        public List<DateTime> ShowtimeDates { get; set; }

        /// <summary>
        /// All five lists start empty, so each page section can be filled on its own and an empty
        /// section is never null.
        /// </summary>
        public TheaterHomePageModel()
        {
            Movies = new List<BasicMovie>();
            Showtimes = new List<Showtime>();
            ShowtimeDates = new List<DateTime>();
            MoviesForShowDate = new List<int>();
            FeaturedItems = new List<FeaturedItem>();
        }
    }
}
