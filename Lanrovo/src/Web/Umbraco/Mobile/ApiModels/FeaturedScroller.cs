/*
 * Wraps a list of featured BasicMovie items that the constructor creates empty, so a new instance
 * holds no null list.
 */
using System.Collections.Generic;
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class FeaturedScroller
    {
        public List<BasicMovie> FeaturedMovies { get; set; }

        public FeaturedScroller()
        {
            FeaturedMovies = new List<BasicMovie>();
        }
    }
}
