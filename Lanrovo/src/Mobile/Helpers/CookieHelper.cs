using System.Net;

namespace Lanrovo.Mobile.Helpers
{
    public static class CookieHelper
    {
        private static readonly CookieContainer _cookieContainer = new CookieContainer();

        /// <summary>
        /// The cookie is added to the shared container so later reads can find it.
        /// A true result means the cookie was built and stored.
        /// </summary>
        public static bool CreateCookie(string url, string cookieName, string cookieValue)
        {
            try
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                // The stored value is "name=value", not the bare value; GetCookieValue splits on
                // '=' to undo this.
                var cookie = new Cookie(cookieName, $"{cookieName}={cookieValue}", uri.PathAndQuery, uri.Host);
                var cookieContainer = _cookieContainer;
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
            // The shared container is queried, so cookies stored through CreateCookie are found.
            Cookie cookie = _cookieContainer.GetCookies(uri)?.FirstOrDefault(c => string.Equals(c.Name, cookieName, StringComparison.OrdinalIgnoreCase));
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
            List<Cookie> cookies = _cookieContainer.GetCookies(uri)?.ToList();
            return cookies != null && cookies.Exists(c => string.Equals(c.Name, cookieName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
