/*
 * Sort orders by popularity, release date or name; Popular is the zero default.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum SortType
    {
        Popular,
        ReleaseDate,
        Alphabetical
    }
}
