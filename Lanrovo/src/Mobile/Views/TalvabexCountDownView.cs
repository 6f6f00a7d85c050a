/*
 * StartTimer picks a target showtime through ResetCountDownTarget and starts a dispatcher timer;
 * each tick then redraws the label from the shared _target. When the target's message time ends,
 * UpdateCountDownLabel picks the next showtime itself. Assigning CountDownShowtimes also picks the
 * target again and redraws at once. Nothing in this view starts the timer, so the host calls
 * StartTimer and StopTimer.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Counts down to the next ticketed showtime ("1 hr 5 min Until Showtime"), then shows the
/// completed message for MinutesToDisplayMessageAfterCountDown minutes. The showtimes come from
/// its TalvabexCountDownViewModel binding context, or from CountDownShowtimes; it hides itself
/// when there is nothing to count down to.
/// </summary>
public class TalvabexCountDownView : TalvabexContentView<TalvabexCountDownViewModel>
{
    /// <summary>
    /// The change handler re-picks the target as soon as a new list is assigned, even while the
    /// timer is stopped.
    /// </summary>
    public static readonly BindableProperty CountDownShowtimesProperty = BindableProperty.Create(nameof(CountDownShowtimes),
        typeof(IEnumerable<ConfirmationShowtimeMiniViewModel>), typeof(TalvabexCountDownView), propertyChanged: (b, o, n) => ((TalvabexCountDownView)b).ResetCountDownTarget());
    public static readonly BindableProperty CountingDownMessageProperty = BindableProperty.Create(nameof(CountingDownMessage), typeof(string), typeof(TalvabexCountDownView));
    public static readonly BindableProperty CountDownCompletedMessageProperty = BindableProperty.Create(nameof(CountDownCompletedMessage), typeof(string), typeof(TalvabexCountDownView));
    public static readonly BindableProperty HourLabelProperty = BindableProperty.Create(nameof(HourLabel), typeof(string), typeof(TalvabexCountDownView), "hr");
    public static readonly BindableProperty MinuteLabelProperty = BindableProperty.Create(nameof(MinuteLabel), typeof(string), typeof(TalvabexCountDownView), "min");
    /// <summary>
    /// With the default of 20, a 19:00 showtime stays the target until 19:20 and shows the
    /// completed message from 19:00 on.
    /// </summary>
    public static readonly BindableProperty MinutesToDisplayMessageAfterCountDownProperty = BindableProperty.Create(nameof(MinutesToDisplayMessageAfterCountDown), typeof(int), typeof(TalvabexCountDownView), 20);
    public static readonly BindableProperty TimerElapsedIntervalProperty = BindableProperty.Create(nameof(TimerElapsedInterval), typeof(TimeSpan), typeof(TalvabexCountDownView), TimeSpan.FromMinutes(1));

    public IEnumerable<ConfirmationShowtimeMiniViewModel> CountDownShowtimes { get => (IEnumerable<ConfirmationShowtimeMiniViewModel>)GetValue(CountDownShowtimesProperty); set => SetValue(CountDownShowtimesProperty, value); }
    public string CountingDownMessage { get => (string)GetValue(CountingDownMessageProperty); set => SetValue(CountingDownMessageProperty, value); }
    public string CountDownCompletedMessage { get => (string)GetValue(CountDownCompletedMessageProperty); set => SetValue(CountDownCompletedMessageProperty, value); }
    public string HourLabel { get => (string)GetValue(HourLabelProperty); set => SetValue(HourLabelProperty, value); }
    public string MinuteLabel { get => (string)GetValue(MinuteLabelProperty); set => SetValue(MinuteLabelProperty, value); }
    public int MinutesToDisplayMessageAfterCountDown { get => (int)GetValue(MinutesToDisplayMessageAfterCountDownProperty); set => SetValue(MinutesToDisplayMessageAfterCountDownProperty, value); }
    public TimeSpan TimerElapsedInterval { get => (TimeSpan)GetValue(TimerElapsedIntervalProperty); set => SetValue(TimerElapsedIntervalProperty, value); }

    readonly Label _label = new() { HorizontalTextAlignment = TextAlignment.Center };
    IDispatcherTimer _timer;
    /// <summary>
    /// default(DateTime) means there is nothing to count down to; UpdateCountDownLabel hides the
    /// view in that case.
    /// </summary>
    DateTime _target;

    public TalvabexCountDownView()
    {
        Content = _label;
    }

    public void StartTimer()
    {
        ResetCountDownTarget();
        // Dispatcher can be null before the view is attached. Then no timer exists yet, and this
        // call only redraws the label; a later call creates the timer. The timer and its Tick
        // handler are made once, so calling StartTimer again adds no handlers.
        if (_timer == null && Dispatcher != null)
        {
            _timer = Dispatcher.CreateTimer();
            _timer.Tick += (s, e) => UpdateCountDownLabel();
        }
        if (_timer != null)
        {
            // The interval is read again on every start, so a changed TimerElapsedInterval applies
            // from the next StartTimer.
            _timer.Interval = TimerElapsedInterval;
            _timer.Start();
        }
    }

    public void StopTimer() => _timer?.Stop();

    /// <summary>
    /// Picks the showtime to count down to: the first one until its message time is over, then
    /// the next one still to start.
    /// </summary>
    public void ResetCountDownTarget()
    {
        // A view model list takes precedence over CountDownShowtimes. When both are null the list
        // is empty, and the target becomes default.
        var showtimes = (BindingContext as TalvabexCountDownViewModel)?.ConfirmedShowtimes ?? CountDownShowtimes ?? [];
        var now = DateTime.Now;
        // Example: at 19:10 with showtimes 19:00 and 21:00 and a 20-minute window, 19:20 ≥ 19:10
        // keeps both, so Min gives 19:00. At 19:21 only 21:00 is left. DefaultIfEmpty gives
        // default(DateTime) when none is left, so Min has a value to return.
        _target = showtimes.Select(s => s.StartTime).Where(t => t.AddMinutes(MinutesToDisplayMessageAfterCountDown) >= now).DefaultIfEmpty().Min();
        UpdateCountDownLabel();
    }

    public void UpdateCountDownLabel()
    {
        var now = DateTime.Now;
        // Each pass through this branch drops the showtime whose window has ended, so the calls
        // between the two methods come to an end.
        if (_target != default && _target.AddMinutes(MinutesToDisplayMessageAfterCountDown) < now)
        {
            // The message time for this showtime is over; move on to the next one.
            ResetCountDownTarget();
            return;
        }
        IsVisible = _target != default;
        var left = _target - now;
        // TotalHours keeps whole hours beyond 24, and Minutes is the part within the hour. For
        // example, 65 minutes left gives "1 hr 5 min". Seconds are dropped, so 59 seconds left
        // gives "0 hr 0 min".
        _label.Text = left <= TimeSpan.Zero
            ? CountDownCompletedMessage
            : $"{(int)left.TotalHours} {HourLabel} {left.Minutes} {MinuteLabel} {CountingDownMessage}";
    }
}
