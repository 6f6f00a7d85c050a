/*
 * Lets the user pick one writable device calendar and adds a showtime to it as an event. Prepare
 * copies the showtime details from Parameters, and Initialize then runs LoadData, which lists
 * calendars deduplicated by name and preselects the one whose id is remembered in settings.
 * CheckBoxChanged keeps a single selection. SelectCalendar writes the event, remembers the chosen
 * calendar id, records tracking for the showtime and closes the page. When no writable calendar is
 * returned, an alert explains how to grant access and the page closes.
 */
using Lanrovo.Mobile.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using Plugin.Maui.CalendarStore;
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class SelectCalendarViewModel : TalvabexViewModel<SelectCalendarViewModel.Parameters>
{
    private int _showtimeId;
    private DateTime _startTime;
    private string _title;
    private string _theatreName;
    private string _theatreAddress;

    private Parameters _parameters;
    private readonly ICalendarStore calendarStore;

    [ObservableProperty]
    private ObservableCollection<CalendarApp> _calendarApps;

    [ObservableProperty]
    private ObservableCollection<CalendarApp> _selectedCalendarApps;

    [ObservableProperty]
    private CalendarApp _selectedCalendar;

    /// <summary>
    /// Backed by Settings.CalendarExternalID, so the id saved by SelectCalendar is the one LoadData
    /// looks for when preselecting a calendar next time.
    /// </summary>
    public string ExternalID
    {
        get => Settings.CalendarExternalID;
        private set => Settings.CalendarExternalID = value;
    }

    public SelectCalendarViewModel(ICalendarStore calendarStore)
    {
        this.calendarStore = calendarStore;
    }

    /// <summary>
    /// A null parameter is ignored and the showtime fields keep their defaults. Prepare must run
    /// before SelectCalendar for the event to carry real showtime data.
    /// </summary>
    public override void Prepare(Parameters parameter)
    {
        if (parameter != null)
        {
            _parameters = parameter;

            _showtimeId = _parameters.ShowtimeId;
            _startTime = _parameters.StartTime;
            _title = _parameters.Title;
            _theatreName = _parameters.TheatreName;
            _theatreAddress = _parameters.TheatreAddress;
        }
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        await LoadData();
    }

    public async Task LoadData()
    {
        IsBusy = true;
        try
        {
            var result = await calendarStore.GetCalendars();
            // Read-only calendars are dropped, and calendars sharing a name collapse to the first
            // one returned. Two writable calendars both named Home, with ids A then B, appear
            // once, as Home with id A.
            var distinctByName = result.Where(x => !x.IsReadOnly).GroupBy(x => x.Name).Select(y => y.First()).Select(a => new CalendarApp() { Name = a.Name, ExternalId = a.Id }).ToList();

            // An empty list is treated as calendar access having been denied: the
            // platform-specific alert is shown and the page closes.
            if (distinctByName.Any())
            {
                SelectedCalendarApps = new ObservableCollection<CalendarApp>(distinctByName);

                if (!string.IsNullOrEmpty(ExternalID))
                {
                    // The saved id is searched in the full result rather than the deduplicated
                    // list, and the marking below is by name. If the saved id is B from the
                    // example above, SelectedCalendar carries id B, while the listed Home entry,
                    // whose id is A, is the one checked.
                    var defaultCalendar = result.FirstOrDefault(c => c.Id == ExternalID && !c.IsReadOnly);
                    if (defaultCalendar != null)
                    {
                        var calendarApp = new CalendarApp() { Name = defaultCalendar.Name, ExternalId = ExternalID, IsSelected = true };
                        // SelectedCalendar is a new object here, not an element of
                        // SelectedCalendarApps.
                        SelectedCalendar = calendarApp;

                        foreach (var cal in SelectedCalendarApps)
                        {
                            cal.IsSelected = cal.Name == defaultCalendar.Name;
                        }
                    }
                }
            }
            else
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                    ShowAlert("Calendar Permission Previously Denied", "Enable calendar access in iPhone Settings > Privacy & Security > Calendars.", "OK");
                else
                    ShowAlert("Calendar Permission Previously Denied", "Lanrovo requires permission to add events for showtimes to your calendar. If initially denied, you can manually activate permissions later under your Android device's Settings.", "OK");

                await Close();
            }
        }
        catch (Exception ex)
        {
            // Errors while reading calendars are logged only; no alert is shown and the page stays
            // open.
            MobileApp.Instance.LogException(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    void CheckBoxChanged(CalendarApp calendarItem)
    {
        // Calls made while LoadData or this command itself has IsBusy set are ignored.
        if (IsBusy || calendarItem == null)
            return;

        try
        {
            IsBusy = true;
            // The tapped item, matched with Equals, is checked and becomes SelectedCalendar; all
            // other items are unchecked, giving a single selection.
            foreach (var c in SelectedCalendarApps)
            {
                if (c.Equals(calendarItem))
                {
                    c.IsSelected = true;
                    SelectedCalendar = calendarItem;
                }
                else
                {
                    c.IsSelected = false;
                }
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    async Task Cancel()
    {
        try
        {
            await Close();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    async Task SelectCalendar()
    {
        try
        {
            if (SelectedCalendar == null)
            {
                ShowAlert("Attention", "You must select one calendar to continue.", "OK");
                return;
            }

            // If the selected calendar has no id, the command does nothing: no alert is shown and
            // the page stays open.
            if (!string.IsNullOrEmpty(SelectedCalendar.ExternalId))
            {
                // The id is remembered before the event is created, so it is saved even if
                // CreateEvent throws.
                ExternalID = SelectedCalendar.ExternalId;

                var location = _theatreName + ", " + _theatreAddress;
                // Events last a fixed two hours, so a 19:00 start ends at 21:00.
                // CreateCalendarEventTrackingItem uses the same offset, so change both together.
                var endDate = _startTime.AddHours(2);

                // The title is passed twice, as both the event title and its description.
                await calendarStore.CreateEvent(SelectedCalendar.ExternalId, _title, _title, location, _startTime, endDate, false);

                // Tracking is recorded before the page closes, and the toast appears only after
                // Close completes.
                StartCalendarEventTracking();
                await Close();
                ShowPopToast("Added to your calendar", 2000);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private void StartCalendarEventTracking()
    {
        // Tracking is keyed by the showtime id as a string. An existing record is passed back to
        // UpdateCalendarEventTracking unchanged, so a second add for the same showtime keeps the
        // first record's calendar id and times.
        var calendarTrkItem = MobileApp.Instance.GetCalendarEventTracking(_showtimeId.ToString());

        if (calendarTrkItem == null)
            calendarTrkItem = CreateCalendarEventTrackingItem();

        MobileApp.Instance.UpdateCalendarEventTracking(calendarTrkItem);
    }

    private CalendarEventTracking CreateCalendarEventTrackingItem()
    {
        var calendarItem = new CalendarEventTracking()
        {
            Id = _showtimeId.ToString(),
            ExternalId = ExternalID,
            StartTime = _startTime,
            EndTime = _startTime.AddHours(2),
            Title = _title
        };

        return calendarItem;
    }

    /// <summary>
    /// Showtime details handed to Prepare; StartTime also sets the event end and the tracking end
    /// time.
    /// </summary>
    public class Parameters
    {
        public ObservableCollection<CalendarApp> SelectedCalendarApps { get; set; }
        public int ShowtimeId { get; set; }
        public string Title { get; set; }
        public DateTime StartTime { get; set; }
        public string TheatreName { get; set; }
        public string TheatreAddress { get; set; }
    }
}
