/*
 * Supplies the list of dates that have showtimes, either for a theater or for one movie, and
 * tracks which date is selected. The constructor fixes the mode, theater and optional movie, and
 * sets the initial date. LoadData fetches dates for a theater, or for a movie at that theater,
 * while LoadDataByMovieAndZip and LoadDataByMovieAndGeoCoordinates fetch a movie's dates by zip
 * code or by stored or GPS coordinates. Each loader replaces ShowDates and may prepend the current
 * day. Changing SelectedDate to another day clears ShowTimes, stores the date on
 * MobileApp.Instance and raises ShowDateSelected.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class ShowDateSelectorViewModel : TalvabexViewModel
{
    /// <summary>
    /// Theater mode queries by theater alone; Movie mode also needs MovieId.
    /// </summary>
    public enum Mode
    {
        Theater,
        Movie
    }

    [ObservableProperty]
    private Mode showDateSelectorMode;

    [ObservableProperty]
    private TheaterHomeViewModel.ShowtimesMode movieSortMode;

    [ObservableProperty]
    private bool isVRMovie;

    [ObservableProperty]
    private int? movieId;

    [ObservableProperty]
    private double dateSelectorScrollXPosition;

    private DateTime _selectedDate;

    private BasicTheater _theater;

    private readonly ITheaterClient _theaterClient;
    private readonly IMovieClient _movieClient;

    [ObservableProperty]
    private ObservableCollection<DateTime> showDates;

    [ObservableProperty]
    private ObservableCollection<DateTime> showTimes;

    public event EventHandler<DateTime> ShowDateSelected;

    public DateTime SelectedDate
    {
        get
        {
            return _selectedDate;
        }

        set
        {
            // Only the calendar day is compared, so assigning another time on the same day is
            // ignored and _selectedDate keeps its old time. On a change, ShowTimes is emptied
            // before listeners run, so they start from an empty list.
            if (value.Date != _selectedDate.Date)
            {
                _selectedDate = value;
                ShowTimes?.Clear();
                MobileApp.Instance.SelectedDate = _selectedDate;
                OnShowDateSelected(_selectedDate);
                RaisePropertyChanged("SelectedDate");
            }
        }
    }

    public ShowDateSelectorViewModel(Mode mode, BasicTheater theater, int? movieId = null, DateTime? selectedDate = null, bool isVRMovie = false)
    {
        _theaterClient = ServiceHelper.GetService<ITheaterClient>();
        _movieClient = ServiceHelper.GetService<IMovieClient>();

        ShowDateSelectorMode = mode;
        _theater = theater;
        MovieId = movieId;

        // _selectedDate starts at DateTime's default, so any real date counts as a change here. It
        // updates MobileApp.Instance.SelectedDate, but ShowDateSelected has no handlers yet during
        // construction.
        if(selectedDate.HasValue)
            SelectedDate = selectedDate.Value;
        else
            SelectedDate = DateTime.Today;

        IsVRMovie = isVRMovie;

        Title = "Showtimes";
    }

    private void AddTodayShowDate()
    {
        // An empty list stays empty, so the current day is only ever added alongside other dates.
        if (ShowDates.Count > 0)
        {
            var todayDate = DateTime.Now;
            // During the window that IsLateNightWindow reports, the previous day counts as today.
            if (todayDate.IsLateNightWindow())
                todayDate = todayDate.AddDays(-1);

            // Only the first entry is compared, so the list is assumed to run earliest first. The
            // inserted value keeps the current time of day: at 10:30 with a first date of the next
            // day at 00:00, the new head is today at 10:30. A first date of today at 00:00 is not
            // later than 10:30, so nothing is added.
            if (ShowDates[0] > todayDate)
                ShowDates.Insert(0, todayDate);
        }
    }

    public async Task LoadData()
    {
        if (ShowDateSelectorMode == Mode.Theater && _theater != null)
        {
            ShowTryAgain = false;
            IsBusy = true;
            // IsInitialized is cleared for the duration of the fetch and set again only on
            // success.
            IsInitialized = false;

            try
            {
                var response = await _theaterClient.ShowDatesForTheaterAsync(_theater.Id);
                // A null Data yields an empty list rather than an error.
                if (response.Data != null)
                {
                    ShowDates = new ObservableCollection<DateTime>(response?.Data);
                    AddTodayShowDate();
                }
                else
                    ShowDates = new ObservableCollection<DateTime>();

                MakeThreadSafe(ShowDates);
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                // On failure the list is emptied and ShowTryAgain is raised so the user can retry;
                // the exception is also recorded on the view model and logged.
                ShowDates = new ObservableCollection<DateTime>();
                ShowTryAgain = true;

                SetViewModelException(ex, string.Empty, string.Empty);
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        else if (ShowDateSelectorMode == Mode.Movie)
        {
            ShowTryAgain = false;
            // Without a movie or a theater there is nothing to query, so the list is emptied and
            // IsBusy is never set.
            if (!MovieId.HasValue || _theater == null)
            {
                ShowDates = new ObservableCollection<DateTime>();
                return;
            }

            IsBusy = true;

            try
            {
                // The title names the theater's zip code and uses the time-slot wording for VR
                // movies.
                Title = IsVRMovie ? "Time Slots Near " + _theater.ZipCode : "Showtimes Near " + _theater.ZipCode;

                var response = await _theaterClient.ShowDatesForMovieAsync(_theater.Id, MovieId.Value);
                if (response.Data != null)
                {
                    ShowDates = new ObservableCollection<DateTime>(response?.Data);
                    AddTodayShowDate();
                }
                else
                    ShowDates = new ObservableCollection<DateTime>();

                IsInitialized = true;
            }
            catch (Exception ex)
            {
                ShowDates = new ObservableCollection<DateTime>();
                ShowTryAgain = true;
                SetViewModelException(ex, string.Empty, string.Empty);
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    public async Task LoadDataByMovieAndZip(string zipCode)
    {
        if (!MovieId.HasValue)
            return;

        IsBusy = true;

        // There is no catch here: a failing request propagates to the caller after IsBusy is
        // reset, and ShowDates keeps its previous contents.
        try
        {
            Title = "Showtimes Near " + zipCode;

            var response = await _movieClient.MovieShowDatesByZip(MovieId.Value, zipCode); 
            if (response.Data != null)
            {
                ShowDates = new ObservableCollection<DateTime>(response?.Data);
                AddTodayShowDate();
            }
            else
                ShowDates = new ObservableCollection<DateTime>();

            IsInitialized = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task LoadDataByMovieAndGeoCoordinates()
    {
        if (!MovieId.HasValue)
            return;

        float latitude, longitude;

        // A stored location takes priority over GPS. With neither, the method returns without
        // touching ShowDates or IsBusy. Coordinates are narrowed to float for the client call.
        if (MobileApp.Instance.HasLocation)
        {
            latitude = (float)MobileApp.Instance.Latitude;
            longitude = (float)MobileApp.Instance.Longitude;
        }
        else if (MobileApp.Instance.HasGpsLocation)
        {
            latitude = (float)MobileApp.Instance.GpsLatitude;
            longitude = (float)MobileApp.Instance.GpsLongitude;
        }
        else
            return;

        IsBusy = true;

        try
        {
            Title = "Showtimes Near You";

            var response = await _movieClient.MovieShowDatesByGeoLocation(MovieId.Value, latitude, longitude);
            if (response.Data != null)
            {
                ShowDates = new ObservableCollection<DateTime>(response?.Data);
                AddTodayShowDate();
            }
            else
                ShowDates = new ObservableCollection<DateTime>();

            IsInitialized = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    public void OnShowDateSelected(DateTime showDate)
    {
        ShowDateSelected?.Invoke(this, showDate);
    }

    public bool SelectedDateExists(DateTime showDate)
    {
        // Contains compares full DateTime values, time included, so a date must match an entry
        // exactly. The today entry added by AddTodayShowDate carries a time of day and matches
        // only that exact value.
        return ShowDates != null && ShowDates.Count > 0 && ShowDates.Contains(showDate);
    }
}
