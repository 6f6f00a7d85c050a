using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Puts the selected theater's time beside the device's, with sample showtimes around the
/// theater's current time: when the device stops selling each one and whether it sells now.
/// </summary>
public class TestTheatersViewModel : TalvabexViewModel
{
    // Minutes from the theater's current time to each sample start time.
    static readonly int[] ShowtimeOffsets = { -60, -30, -10, 0, 30, 60 };

    BasicTheater _theater;

    public bool ShowTheaterShowtimes => _theater != null;
    public string TheaterName => _theater?.Name;
    public string TheaterAddress => string.Join(" ", new[] { _theater?.AddressLine1, _theater?.AddressLine2 }.Where(x => !string.IsNullOrWhiteSpace(x)));
    public string TheaterCity => _theater?.City;
    public string TheaterZipCode => _theater?.ZipCode;
    public string TheaterTimeZone => _theater?.TimeZoneId;
    public DateTime CurrentTheaterTime { get; private set; }
    public TimeZoneInfo DeviceTimeZone => TimeZoneInfo.Local;
    public DateTime CurrentDeviceTime { get; private set; }
    public List<FakeShowtime> FakeShowtimes { get; private set; } = new();

    public override async Task Initialize()
    {
        await base.Initialize();
        _theater = MobileApp.Instance.SelectedTheater;
        CurrentDeviceTime = DateTime.Now;
        // A theater whose zone the device does not know is taken to share the device's clock.
        var timeZone = _theater?.TimeZoneInfo;
        CurrentTheaterTime = timeZone != null ? DateTimeExtensions.GetCurrentTimeForTimeZone(timeZone) : CurrentDeviceTime;
        FakeShowtimes = _theater == null ? new() : CreateFakeShowtimes(timeZone);
        RaiseAllPropertiesChanged();
    }

    List<FakeShowtime> CreateFakeShowtimes(TimeZoneInfo timeZone)
    {
        var settings = MobileApp.Instance.Settings;
        var now = CurrentTheaterTime.AddSeconds(-CurrentTheaterTime.Second).AddMilliseconds(-CurrentTheaterTime.Millisecond);
        return ShowtimeOffsets.Select((offset, i) =>
        {
            var showtime = new BasicShowtime { Id = i + 1, StartTime = now.AddMinutes(offset) };
            var cutoff = settings.ShowtimeCutoffMinutes;
            // The same rule IsSellable applies: sales stop cutoff+1 minutes after the start, read
            // in the theater's zone when the lookup is on.
            var utcStart = settings.EnableShowtimeTimezoneLookup ? showtime.StartTime.ConvertToUtc(timeZone) : DateTime.MinValue;
            var deviceCutOff = utcStart != DateTime.MinValue
                ? utcStart.AddMinutes(cutoff + 1).ToLocalTime()
                : showtime.StartTime.AddMinutes(cutoff + 1);
            return new FakeShowtime
            {
                Id = showtime.Id,
                StartTime = showtime.StartTime,
                CutoffMinutes = cutoff,
                DevicePurchaseCutOffTime = deviceCutOff,
                IsSellable = showtime.IsSellable(_theater)
            };
        }).ToList();
    }

    public class FakeShowtime
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public int CutoffMinutes { get; set; }
        public DateTime DevicePurchaseCutOffTime { get; set; }
        public bool IsSellable { get; set; }
    }
}
