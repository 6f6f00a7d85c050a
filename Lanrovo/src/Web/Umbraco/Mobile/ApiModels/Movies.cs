/*
 * Wraps a list of MovieMetaData entries that the constructor creates empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Movies
    {
        public List<MovieMetaData> MovieMetaDataList { get; set; }

        public Movies()
        {
            MovieMetaDataList = new List<MovieMetaData>();
        }
    }
}
