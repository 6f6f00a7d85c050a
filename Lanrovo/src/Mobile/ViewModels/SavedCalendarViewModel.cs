/*
 * Lets the user add one showtime to a previously chosen device calendar, or move on to picking a
 * different one. Prepare copies the navigation parameters into private fields, and Initialize then
 * runs LoadData to find the stored calendar id among the device calendars, keeping it only if it
 * is writable. SaveCalendar writes a two-hour event with those fields, records tracking for the
 * showtime, closes the page and shows a toast. UpdateCalendar passes the same showtime details on
 * to SelectCalendarViewModel and closes this page. Each command logs any exception instead of
 * rethrowing it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Plugin.Maui.CalendarStore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Maui.CalendarStore;
using Lanrovo.Mobile.Models;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices;

namespace Lanrovo.Mobile.ViewModels;

public partial class SavedCalendarViewModel : TalvabexViewModel<SavedCalendarViewModel.Parameters>
{
    int _showtimeId;
    DateTime _startTime;
    string _title;
    string _theatreName;
    string _theatreAddress;
    Parameters _parameters = default!;

    public string ExternalID => Settings.CalendarExternalID;

    private readonly ICalendarStore calendarStore;

    public SavedCalendarViewModel(ICalendarStore calendarStore)
    {
        this.calendarStore = calendarStore;
    }

    /// <summary>
    /// A null parameter leaves every field as it was, so SaveCalendar would then use defaults.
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
        // The finally block clears IsBusy even when the calendar lookup throws.
        IsBusy = true;
        try
        {
            if (!string.IsNullOrEmpty(ExternalID))
            {
                // Becomes null when no calendar has the stored id or that calendar is read-only;
                // with no stored id the property is left untouched.
                SelectedCalendar = (await calendarStore.GetCalendars())
                .FirstOrDefault(c => c.Id == ExternalID && !c.IsReadOnly);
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
    private async Task Cancel()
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

    public class Parameters
    {
        public int ShowtimeId { get; set; }
        public string Title { get; set; }
        public DateTime StartTime { get; set; }
        public string TheatreName { get; set; }
        public string TheatreAddress { get; set; }
    }

    [RelayCommand]
    private async Task SaveCalendar()
    {
        try
        {
            // The event goes to the calendar id from settings, not to SelectedCalendar, and
            // nothing happens when no id is stored.
            if (!string.IsNullOrEmpty(ExternalID))
            {
                var location = _theatreName + ", " + _theatreAddress;
                // Fixed length: a 19:30 start gives a 21:30 end.
                var end = _startTime.AddHours(2);
                // The title also serves as the description, and false makes it a timed event
                // rather than all-day.
                await calendarStore.CreateEvent(ExternalID, _title, _title, location, _startTime, end, false);
                // Tracking is recorded only after CreateEvent succeeds; if it throws, nothing is
                // tracked and the page stays open.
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

    /// <summary>
    /// Keyed by the showtime id as a string, so an existing entry is passed on as found, not
    /// rebuilt from the current fields.
    /// </summary>
    private void StartCalendarEventTracking()
    {
        var eventTracking = MobileApp.Instance.GetCalendarEventTracking(_showtimeId.ToString());
        if (eventTracking == null)
        {
            eventTracking = CreateCalendarEventTrackingItem();
        }

        MobileApp.Instance.UpdateCalendarEventTracking(eventTracking);
    }

    private CalendarEventTracking CreateCalendarEventTrackingItem()
    {
        // EndTime repeats the same two-hour span that SaveCalendar gives the event.
        return new CalendarEventTracking()
        {
            Id = _showtimeId.ToString(),
            ExternalId = ExternalID,
            StartTime = _startTime,
            EndTime = _startTime.AddHours(2),
            Title = _title
        };
    }

    [RelayCommand]
    private async Task UpdateCalendar()
    {
        try
        {
            var parameters = new SelectCalendarViewModel.Parameters()
            {
                ShowtimeId = _showtimeId,
                StartTime = _startTime,
                Title = _title,
                TheatreAddress = _theatreAddress,
                TheatreName = _theatreName
            };
            // This page closes only after navigation returns, and a navigation failure leaves it
            // open.
            await Navigate<SelectCalendarViewModel, SelectCalendarViewModel.Parameters>(parameters, true);
            await Close();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [ObservableProperty]
    Calendar _selectedCalendar = default!;

    [ObservableProperty]
    CalendarApp _selectedCalendarApp = default!;

    [ObservableProperty]
    ObservableCollection<CalendarApp> _selectedCalendarApps = default!;

}
