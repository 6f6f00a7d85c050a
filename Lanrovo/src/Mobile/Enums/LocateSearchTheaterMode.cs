/*
 * Separates plain theater search from nearby-theater search; SearchOnly is the zero default.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum LocateSearchTheaterMode
    {
        SearchOnly,
        SearchNearByTheaters
    }
}
