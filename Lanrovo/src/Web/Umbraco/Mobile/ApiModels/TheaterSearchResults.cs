/*
 * Search output holding a status, the matching theaters, partial location matches as
 * CityStateLocation values, and a TruncatedFlag.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// A city, state and zip with float latitude and longitude.
    /// </summary>
    public class CityStateLocation
    {
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }

    public class TheaterSearchResults
    {
        public TheaterSearchStatus Status { get; set; }
        public List<BasicTheater> Theaters { get; set; }
        public List<CityStateLocation> PartialMatches { get; set; }
        public bool TruncatedFlag { get; set; }

        /// <summary>
        /// Both lists start empty, so a search with no hits still has non-null lists.
        /// </summary>
        public TheaterSearchResults()
        {
            Theaters = new List<BasicTheater>();
            PartialMatches = new List<CityStateLocation>();
        }

    }
}
