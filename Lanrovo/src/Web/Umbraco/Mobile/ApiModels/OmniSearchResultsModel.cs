/*
 * Collects search results of five kinds: movies, theaters, rewards, city and state locations, and
 * content pages. The constructor creates each list empty, so a new instance holds empty lists
 * rather than null for kinds with no entries.
 */
using System.Collections.Generic;
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class OmniSearchResultsModel
    {
        public List<Movie> Movies { get; set; }

        public List<BasicTheater> Theaters { get; set; }

        public List<LoyaltyReward> Rewards { get; set; }

        public List<CityStateLocation> CityStateLocations { get; set; }

        public List<APIContentPage> ContentPages { get; set; }

        public OmniSearchResultsModel()
        {
            Movies = new List<Movie>();
            Theaters = new List<BasicTheater>();
            Rewards = new List<LoyaltyReward>();
            CityStateLocations = new List<CityStateLocation>();
            ContentPages = new List<APIContentPage>();
        }
    }
}
