/*
 * Describes a geofence event for a theater showtime, with its location, radius, time window and
 * ticket details; equality and hashing depend only on Identifier, which GetTrackingId computes on
 * each read, so two events with the same tracking id are equal whatever their other fields hold.
 */
namespace Lanrovo.Mobile.Models.Geofencing;

public class TheaterGeofenceEvent
{
    public string Identifier => this.GetTrackingId();

    public TheaterGeofenceEventType EventType { get; set; }

    public DateTime MovieStartDateTime { get; set; }

    public int TheaterId { get; set; }

    public int MovieId { get; set; }

    public string EmailAddress { get; set; }

    public string MovieName { get; set; }

    public DateTime ConcessionReadyDateTime { get; set; }

    public bool SnacksInATapPurchase { get; set; }

    public int ShowtimeId { get; set; }

    public int GeoFenceRadiusMeters { get; set; }

    public int GeofenceShowtimeWindowMinutes { get; set; }

    public float Latitude { get; set; }

    public float Longitude { get; set; }

    public bool Equals(TheaterGeofenceEvent other)
    {
        // A null other gives false, unless this Identifier is itself null.
        return Identifier == other?.Identifier;
    }

    public override bool Equals(object obj) => obj is TheaterGeofenceEvent other && Equals(other);

    /// <summary>
    /// A null Identifier hashes to 0.
    /// </summary>
    public override int GetHashCode() => Identifier?.GetHashCode() ?? 0;
}
