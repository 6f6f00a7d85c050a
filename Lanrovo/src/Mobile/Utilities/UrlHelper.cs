using System.Web;

namespace Lanrovo.Mobile.Utilities
{
    public static class UrlHelper
    {
        /// <summary>
        /// The same URL on another host; path, query and port are kept.
        /// </summary>
        public static string ReplaceHost(string url, string host)
        {
            return new UriBuilder(url) { Host = host }.Uri.ToString();
        }

        /// <summary>
        /// Copies the campaign (utm_*) parameters of a notification's navigation URL onto the
        /// notification. A URL that is not absolute sets nothing.
        /// </summary>
        public static void GetUTMFromNagigationUrl(string navigationUrl, LanrovoRemoteNotification notification)
        {
            if (!Uri.TryCreate(navigationUrl, UriKind.Absolute, out Uri uri))
            {
                return;
            }

            var query = HttpUtility.ParseQueryString(uri.Query);
            notification.UTM_Source = query.Get("utm_source");
            notification.UTM_Medium = query.Get("utm_medium");
            notification.UTM_Campaign = query.Get("utm_campaign");
            notification.UTM_Term = query.Get("utm_term");
            notification.UTM_Content = query.Get("utm_content");
        }
    }
}
