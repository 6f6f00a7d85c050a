/*
 * Nests movie metadata in named, described groups under a titled watch list that has its own
 * description.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class WatchListModel
    {
        public WatchListModel()
        {
            // This list and each group's item list start empty, so a new watch list shows no
            // groups rather than null.
            WatchListGroups = new List<WatchListGroup>();
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public List<WatchListGroup> WatchListGroups { get; set; } 
    }

    public class WatchListGroup
    {
        public WatchListGroup()
        {
            WatchListItems = new List<MovieMetaData>();
        }

        public string GroupName { get; set; }
        public string GroupDescription { get; set; }
        public List<MovieMetaData> WatchListItems { get; set; }             
    }

}
