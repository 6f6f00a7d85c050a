/*
 * Holds the header title and image for a group of announcements; the constructor starts
 * AnnouncementList empty so items can be added without a null check.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Announcements
    {
        public string HeaderTitle { get; set; }
        public string ImageUrl { get; set; }
        public List<Announcement> AnnouncementList { get; set; }

        public Announcements()
        {
            AnnouncementList = new List<Announcement>();
        }
    }
}
