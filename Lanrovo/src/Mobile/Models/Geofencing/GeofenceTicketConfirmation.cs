/*
 * Carries the details of a booked showtime as plain settable properties: theater, email, movie,
 * showtime, concession pickup time and a snack purchase flag.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Models.Geofencing;

public class GeofenceTicketConfirmation
{
    public BasicTheater Theater { get; set; }
    public string Email { get; set; }
    public DateTime ConcessionPickupTime { get; set; }
    public DateTime ShowtimeStartTime { get; set; }
    public int MovieId { get; set; }
    public string MovieName { get; set; }
    public int ShowtimeId { get; set; }
    public bool SnacksInATapPurchase { get; set; }
}
