using System.Net;

namespace Lanrovo.Mobile.Helpers
{
    public static class CookieHelper
    {
        /// <summary>
        /// The cookie is added to a new container that is then discarded, so nothing persists
        /// beyond this call. A true result only means the cookie could be built.
        /// </summary>
        public static bool CreateCookie(string url, string cookieName, string cookieValue)
        {
            try
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                // The stored value is "name=value", not the bare value; GetCookieValue splits on
                // '=' to undo this.
                var cookie = new Cookie(cookieName, $"{cookieName}={cookieValue}", uri.PathAndQuery, uri.Host);
                var cookieContainer = new CookieContainer();
                cookieContainer.Add(cookie);
                return true;
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
            return false;
        }

        public static string GetCookieValue(string url, string cookieName)
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            // A new, empty container is queried, so this returns null unless cookies are shared
            // elsewhere.
            Cookie cookie = new CookieContainer().GetCookies(uri)?.FirstOrDefault(c => string.Equals(c.Name, cookieName, StringComparison.OrdinalIgnoreCase));
            if (cookie != null && !string.IsNullOrWhiteSpace(cookie.Value))
            {
                // Takes the text after the first '=', so a value that itself contains '=' is cut
                // short.
                return cookie.Value.Split("=")[1];
            }
            return null;
        }

        public static bool CookieExist(string url, string cookieName)
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            List<Cookie> cookies = new CookieContainer().GetCookies(uri)?.ToList();
            return cookies != null && cookies.Exists(c => string.Equals(c.Name, cookieName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
