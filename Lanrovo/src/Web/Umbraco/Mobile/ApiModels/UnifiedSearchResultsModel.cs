/*
 * Two shapes of search results that combine movies and theaters: one keeps theaters as a plain
 * list, the other wraps them in a separate results type.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class UnifiedSearchResultsModel
    {
        public UnifiedSearchResultsModel()
        {
            Movies = new List<BasicMovie>();
            Theaters = new List<BasicTheater>();
        }

        public List<BasicTheater> Theaters { get; set; }
        public List<BasicMovie> Movies { get; set; }
    }

    public class UnifiedSearchResultsModelv2
    {
        public UnifiedSearchResultsModelv2()
        {
            // Only the movie list is preset here, so Theaters starts null until assigned.
            Movies = new List<BasicMovie>();
        }

        public TheaterSearchResults Theaters { get; set; }
        public List<BasicMovie> Movies { get; set; }
    }
}
