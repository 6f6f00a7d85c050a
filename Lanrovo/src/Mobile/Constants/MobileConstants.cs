namespace Lanrovo.Mobile.Constants
{
    /// <summary>
    /// Hosts of the chain's web site, as the app's links name them.
    /// </summary>
    public static class MobileConstants
    {
        public const string PROD_URL_HOST = "www.movietheater.example";

        /// <summary>
        /// The site's host without "www", with the scheme separator so that the "www" form does
        /// not contain it.
        /// </summary>
        public const string HOST_URL_LANROVO_DOT_COM = "://movietheater.example";
        public const string HOST_URL_WITH_WWW_LANROVO_DOT_COM = "://www.movietheater.example";
    }
}
