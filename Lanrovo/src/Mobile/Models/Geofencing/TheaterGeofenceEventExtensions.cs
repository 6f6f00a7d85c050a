using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.Models.Geofencing
{
    /// <summary>
    /// Helpers that derive a tracking key and a monitoring window from a single geofence event.
    /// </summary>
    public static class TheaterGeofenceEventExtensions
    {
        /// <summary>
        /// Provides a unique identifier representing a specific movie at a specific theater.
        /// This is used when reporting back analytics, indicating a geofence event has occurred.
        /// </summary>
        /// <returns>String identifier - example: "STARTED_1234_112_20210921210000"</returns>
        public static string GetTrackingId(this TheaterGeofenceEvent geofenceEvent)
        {
            string eventType = geofenceEvent.EventType.ToString();
            string movieStartTime = geofenceEvent.MovieStartDateTime.FormatForIterable();
            string thId = geofenceEvent.TheaterId.ToString();
            string movId = geofenceEvent.MovieId.ToString();
            // Spaces are removed from the whole key, so any spaces inside the formatted parts
            // disappear as well.
            return $"{eventType}_{thId}_{movId}_{movieStartTime}".Replace(" ", "");
        }

        /// <summary>
        /// The window opens GeofenceShowtimeWindowMinutes before the showing: a 20:00 start with 30
        /// minutes gives 19:30.
        /// </summary>
        public static DateTime GetStartDateTimeMonitoringWindow(this TheaterGeofenceEvent geofenceEvent)
        {
            return geofenceEvent.MovieStartDateTime.AddMinutes(-geofenceEvent.GeofenceShowtimeWindowMinutes);
        }

        /// <summary>
        /// The window closes the same number of minutes after the start, which is 20:30 in that
        /// example.
        /// </summary>
        public static DateTime GetEndDateTimeMonitoringWindow(this TheaterGeofenceEvent geofenceEvent)
        {
            return geofenceEvent.MovieStartDateTime.AddMinutes(geofenceEvent.GeofenceShowtimeWindowMinutes);
        }

        public static bool IsMonitoringWithInRange(this TheaterGeofenceEvent geofenceEvent)
        {
            // Both ends count as inside the window. A negative window puts the start after the
            // end, so this is then always false.
            return (geofenceEvent.GetStartDateTimeMonitoringWindow() <= DateTime.Now && DateTime.Now <= geofenceEvent.GetEndDateTimeMonitoringWindow());
        }
    }
}
