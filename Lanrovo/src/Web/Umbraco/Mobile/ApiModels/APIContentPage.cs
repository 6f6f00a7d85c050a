/*
 * Carries a content page's title, URL and sidebar text as plain data.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class APIContentPage
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public string SideBarText { get; set; }
    }
}
