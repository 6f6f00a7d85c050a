/*
 * Wraps a list of BasicMovie items that the constructor creates empty, so a new instance holds no
 * null list.
 */
using System.Collections.Generic;
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class FeaturedMoviesModel
    {
        public List<BasicMovie> Movies { get; set; }

        public FeaturedMoviesModel()
        {
            Movies = new List<BasicMovie>();
        }
    }
}
