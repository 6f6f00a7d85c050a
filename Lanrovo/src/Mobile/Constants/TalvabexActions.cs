/*
 * Exposes two fixed action strings as static read-only properties that return the same literal on
 * every read.
 */
namespace Lanrovo.Mobile.Constants
{
    public static class TalvabexActions
    {
        public static string Share
        {
            get
            {
                return "Share";
            }
        }

        public static string Ignore
        {
            get
            {
                return "Ignore";
            }
        }
    }
}
