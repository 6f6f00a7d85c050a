/*
 * Wraps a list of BasicMovie entries that the constructor creates empty.
 */
using System.Collections.Generic;
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MoviesPageModel
    {
        public List<BasicMovie> Movies { get; set; }

        public MoviesPageModel()
        {
            Movies = new List<BasicMovie>();
        }
    }
}
