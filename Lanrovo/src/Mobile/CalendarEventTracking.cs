using System;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// A showtime the member saved to a device calendar: Id is the showtime id, ExternalId the
    /// calendar it went into, so the event can be found again (and removed on a refund).
    /// </summary>
    public class CalendarEventTracking
    {
        public string Id { get; set; }
        public string ExternalId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Title { get; set; }
    }
}
