/*
 * Holds filter option strings for ratings, genres, types and languages, with each of the four
 * lists created empty by the constructor.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieFilters
    {
        public MovieFilters()
        {
            Ratings = new List<string>();
            Geners = new List<string>();
            Types = new List<string>();
            Languages = new List<string>();
        }
        public List<string> Ratings { get; set; }
        public List<string> Geners { get; set; }
        public List<string> Types { get; set; }
        public List<string> Languages { get; set; }
    }
}
