/*
 * Holds a showtime list, which starts null, and a nullable next available show date.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TrailerShowtimesModel
    {
        public List<ShowtimeByTrailer> Showtimes { get; set; }
        public DateTime? NextAvailableShowDate { get; set; }
    }
}
