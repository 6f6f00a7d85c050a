/*
 * Data for a theater details page: the theater, its distance as a float, and lists of movies, full
 * Showtime objects and showtime dates, all created empty.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterDetailsPageModel
    {
        public Theater Theater { get; set; }
        public float Distance { get; set; }
        public List<BasicMovie> Movies { get; set; }
        public List<Showtime> Showtimes { get; set; }
        public List<DateTime> ShowtimeDates { get; set; }

        public TheaterDetailsPageModel()
        {
            Movies = new List<BasicMovie>();
            Showtimes = new List<Showtime>();
            ShowtimeDates = new List<DateTime>();
        }
    }
}
