/*
 * Says how movie details are located: by ZIP code, by coordinates, by theater, or not at all.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum MovieDetailMode
    {
        ZipCode,
        GeoCoordinates,
        Theater,
        Unlocated
    }
}
