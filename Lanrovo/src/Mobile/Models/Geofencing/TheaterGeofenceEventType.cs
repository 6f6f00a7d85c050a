/*
 * Holds a single geofence event type that covers both arriving at and leaving a theater.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Models.Geofencing
{
    public enum TheaterGeofenceEventType
    {
        ArrivedExited
    }
}
