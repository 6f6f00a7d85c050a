using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Background upkeep once start-up is done: every HousekeepingDelaySeconds (a remote setting,
    /// five minutes by default) the app's log files are cleaned up, for as long as it is enabled.
    /// </summary>
    public static class Housekeeping
    {
        private static CancellationTokenSource _cancellation;

        public static bool Enabled
        {
            get => _cancellation != null;
            set
            {
                if (value == Enabled)
                {
                    return;
                }

                if (value)
                {
                    _cancellation = new CancellationTokenSource();
                    _ = RunAsync(_cancellation.Token);
                }
                else
                {
                    _cancellation.Cancel();
                    _cancellation = null;
                }
            }
        }

        private static async Task RunAsync(CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(Math.Max(1, MobileApp.Instance.Settings.HousekeepingDelaySeconds)), cancellation);
                    await MobileApp.Instance.CleanupLogsAsync();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
            }
        }
    }
}
