/*
 * Holds the geofence tracer file name and tag, and the cache key for geofence events.
 */
namespace Lanrovo.Mobile.Constants
{
    public static class GeofenceConstants
    {
        public const string TracerFilename = "GeofenceTracer.txt";
        public const string TracerTag = "GEOFENCE";
        public const string GeofenceCollectionCacheKey = "GEOFENCE_EVENTS";
    }
}
