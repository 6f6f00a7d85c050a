/*
 * Names a group of movies and holds their MovieMetaData entries in a list created empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class MovieCategory
    {
        public string Name { get; set; }

        public List<MovieMetaData> MovieMetaDataList { get; set; }

        public MovieCategory()
        {
            MovieMetaDataList = new List<MovieMetaData>();
        }
    }
}
