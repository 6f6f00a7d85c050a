// Stand-in for Plugin.Maui.CalendarStore (not served by NuGet here): the members this app calls,
// written from its callers. The device calendar: a small in-memory store with one writable and one
// read-only calendar, so the calendar pages list calendars and a saved event can be read back.
namespace Plugin.Maui.CalendarStore
{
    public interface ICalendarStore
    {
        Task<IEnumerable<Calendar>> GetCalendars();

        Task<IEnumerable<CalendarEvent>> GetEvents(string calendarId, DateTimeOffset startDate, DateTimeOffset endDate);

        Task<string> CreateEvent(string calendarId, string title, string description, string location,
            DateTimeOffset startDateTime, DateTimeOffset endDateTime, bool isAllDay);

        Task DeleteEvent(CalendarEvent eventToDelete);
    }

    public class Calendar
    {
        public Calendar(string id, string name, bool isReadOnly)
        {
            Id = id;
            Name = name;
            IsReadOnly = isReadOnly;
        }

        public string Id { get; }
        public string Name { get; }
        public bool IsReadOnly { get; }
    }

    public class CalendarEvent
    {
        public string Id { get; init; }
        public string CalendarId { get; init; }
        public string Title { get; init; }
        public string Description { get; init; }
        public string Location { get; init; }
        public DateTimeOffset StartDate { get; init; }
        public DateTimeOffset EndDate { get; init; }
        public bool AllDay { get; init; }
    }

    public class CalendarStore : ICalendarStore
    {
        public static ICalendarStore Default { get; } = new CalendarStore();

        readonly List<Calendar> _calendars = new() { new("1", "Personal", false), new("2", "Holidays", true) };
        readonly List<CalendarEvent> _events = new();
        /// <summary>
        /// Event ids here come from this per-instance counter, so the first event saved gets "1".
        /// The plugin takes its ids from the device's calendar store instead.
        /// </summary>
        int _lastEventId;

        public Task<IEnumerable<Calendar>> GetCalendars()
        {
            lock (_events)
            {
                return Task.FromResult<IEnumerable<Calendar>>(_calendars.ToList());
            }
        }

        /// <summary>
        /// The events of one calendar that overlap the given period.
        /// </summary>
        public Task<IEnumerable<CalendarEvent>> GetEvents(string calendarId, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            lock (_events)
            {
                return Task.FromResult<IEnumerable<CalendarEvent>>(_events
                    .Where(e => e.CalendarId == calendarId && e.StartDate < endDate && e.EndDate > startDate)
                    .ToList());
            }
        }

        public Task<string> CreateEvent(string calendarId, string title, string description, string location,
            DateTimeOffset startDateTime, DateTimeOffset endDateTime, bool isAllDay)
        {
            lock (_events)
            {
                var calendar = _calendars.FirstOrDefault(c => c.Id == calendarId)
                    ?? throw new ArgumentException($"No calendar has the id \"{calendarId}\".", nameof(calendarId));
                if (calendar.IsReadOnly)
                    throw new InvalidOperationException($"The calendar \"{calendar.Name}\" is read-only.");
                if (endDateTime < startDateTime)
                    throw new ArgumentException("The event ends before it starts.", nameof(endDateTime));

                var calendarEvent = new CalendarEvent
                {
                    Id = (++_lastEventId).ToString(),
                    CalendarId = calendarId,
                    Title = title,
                    Description = description,
                    Location = location,
                    StartDate = startDateTime,
                    EndDate = endDateTime,
                    AllDay = isAllDay
                };
                _events.Add(calendarEvent);
                return Task.FromResult(calendarEvent.Id);
            }
        }

        public Task DeleteEvent(CalendarEvent eventToDelete)
        {
            lock (_events)
            {
                if (_events.RemoveAll(e => e.Id == eventToDelete.Id) == 0)
                    throw new ArgumentException($"No event has the id \"{eventToDelete.Id}\".", nameof(eventToDelete));
                return Task.CompletedTask;
            }
        }
    }
}
