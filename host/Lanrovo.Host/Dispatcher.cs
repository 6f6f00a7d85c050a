/*
 * Runs all UI work on one dedicated thread fed by a blocking queue, in the order it was added.
 * Dispatch only enqueues, and the thread-pool timers for delayed work and HostTimer also only
 * enqueue, so their callbacks still run on that thread. The Invoke overloads let callers on other
 * threads await a result or exception, and UiContext routes awaited continuations back into the
 * same queue.
 */
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace Lanrovo.Host;

/// <summary>
/// The phone's UI thread: one thread runs, in order, everything sent to the dispatcher, and it
/// carries a synchronization context so that the app's awaits come back to it. Delayed work and
/// timers are queued to it from thread-pool timers. An exception the app leaves unhandled on it is
/// printed and kept in Errors.
/// </summary>
public sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;

    public ConcurrentQueue<Exception> Errors { get; } = new();

    public HostDispatcher()
    {
        // A background thread lets the process exit while the loop still waits for more actions.
        _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
        _thread.Start();
    }

    private void Run()
    {
        // The context is set from the thread itself, so every await inside a queued action resumes
        // through Post, back onto this queue.
        SynchronizationContext.SetSynchronizationContext(new UiContext(this));
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Each action is caught on its own, so one failure doesn't end the loop and later
                // actions still run.
                Errors.Enqueue(e);
                Console.WriteLine($"[app error] {e.GetType().Name}: {e.Message}");
            }
        }
    }

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Timer timer = null;
        // The timer is declared first so its callback can dispose it; the infinite period makes it
        // fire once.
        timer = new Timer(_ => { timer.Dispose(); Dispatch(action); }, null, delay, Timeout.InfiniteTimeSpan);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new HostTimer(this);

    /// <summary>
    /// Runs work on the UI thread and waits for it, its awaits included.
    /// </summary>
    public Task<T> Invoke<T>(Func<Task<T>> work)
    {
        // Continuations of the returned task run asynchronously instead of inline inside
        // SetResult, where the caller's code would otherwise occupy the UI thread.
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatch(async () =>
        {
            try
            {
                // The async lambda catches everything work throws, even after its awaits, so such
                // failures go to the caller's task, not to Errors.
                done.SetResult(await work());
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        });
        return done.Task;
    }

    public Task Invoke(Func<Task> work) => Invoke(async () => { await work(); return true; });

    public Task<T> Invoke<T>(Func<T> work) => Invoke(() => Task.FromResult(work()));

    private sealed class UiContext : SynchronizationContext
    {
        private readonly HostDispatcher _dispatcher;

        public UiContext(HostDispatcher dispatcher) => _dispatcher = dispatcher;

        public override void Post(SendOrPostCallback callback, object state) => _dispatcher.Dispatch(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            // On the UI thread the callback runs directly, because waiting there would block the
            // only thread that drains the queue.
            if (_dispatcher.IsDispatchRequired)
                _dispatcher.Invoke(() => { callback(state); return true; }).Wait();
            else
                callback(state);
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    private sealed class HostTimer : IDispatcherTimer
    {
        private readonly HostDispatcher _dispatcher;
        private Timer _timer;

        public HostTimer(HostDispatcher dispatcher) => _dispatcher = dispatcher;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            // Stopping first makes a second Start replace the running timer rather than add
            // another.
            Stop();
            _timer = new Timer(_ => _dispatcher.Dispatch(() =>
            {
                // A one-shot timer is cleared before Tick, so handlers see IsRunning false and may
                // call Start again.
                if (!IsRepeating)
                    Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
