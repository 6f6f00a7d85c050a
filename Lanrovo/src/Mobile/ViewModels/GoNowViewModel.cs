/*
 * Holds the list of upcoming, still-sellable showtimes for the selected theater and keeps it
 * current. LoadGoNowData fetches showtimes from the theater client, keeps the sellable ones, and
 * wraps each in a GoNowShowtimeViewModel that gets RefreshData as its reload callback. A timer
 * that fires every configured number of minutes checks whether the first item is still sellable;
 * when it is not, the timer executes the reload command. The timer is paused while loading, on app
 * sleep and in Stop. It restarts after a successful load or on resume. Reloads go through
 * RefreshData, which runs the load on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lanrovo.Mobile.Enums;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Timer = System.Timers.Timer;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class GoNowViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Created in SetupTimer from the constructor and disposed in Stop.
        /// </summary>
        private Timer _staleCheckTimer;
        private ITheaterClient _theaterClient;
        private readonly int _showtimeCutoffMinutes = MobileApp.Instance.Settings.ShowtimeCutoffMinutes;
        /// <summary>
        /// Read once at construction, so later changes to the setting do not change the timer
        /// interval.
        /// </summary>
        private readonly int _staleCheckMinutes = MobileApp.Instance.Settings.StaleGoNowShowtimeMinutes;

        [ObservableProperty]
        private ObservableCollection<GoNowShowtimeViewModel> _currentGoNowShowtimes = new ObservableCollection<GoNowShowtimeViewModel>();

        [ObservableProperty]
        private Web.Umbraco.Mobile.ApiModels.GoNowShowtime _selectedGoNowShowtime;

        public GoNowViewModel(ICommand tryAgainCommand)
        {
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            MakeThreadSafe(CurrentGoNowShowtimes);
            TryAgainHeaderText = "Unable to download upcoming showtimes";
            TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";
            TryAgainCommand = tryAgainCommand;
            ReloadCommand = new AsyncRelayCommand(RefreshData);
            // Sleep and resume messages pause and resume the stale check; Stop unregisters this
            // handler.
            WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, HandleLifecycleEvents);
            // Enabling the timer here starts the countdown before the first load has run.
            SetupTimer();
        }

        public override void Stop()
        {
            base.Stop();
            // Unregistering before the timer is stopped and disposed keeps a late resume message
            // from restarting it.
            WeakReferenceMessenger.Default.UnregisterAll(this);
            _staleCheckTimer.Stop();
            _staleCheckTimer.Elapsed -= StaleCheckTimerOnElapsed;
            _staleCheckTimer.Dispose();
        }

        private void SetupTimer()
        {
            _staleCheckTimer = new Timer
            {
                Interval = (int)TimeSpan.FromMinutes(_staleCheckMinutes).TotalMilliseconds
            };
            _staleCheckTimer.Elapsed += StaleCheckTimerOnElapsed;
            _staleCheckTimer.Enabled = true;
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread. Any reload it triggers is moved to
        /// the main thread by RefreshData.
        /// </summary>
        private void StaleCheckTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            CheckForStaleShowtimes();
        }

        private void HandleLifecycleEvents(object r, AppLifeCycleEventMessage msg)
        {
            switch (msg.EventThatHappened)
            {
                case AppLifeCycleEvent.OnSleep:
                    _staleCheckTimer.Stop();
                    break;
                case AppLifeCycleEvent.OnResume:
                    // Intervals that would have elapsed during sleep were not counted, so the
                    // check runs immediately on resume. Start then begins a fresh interval.
                    CheckForStaleShowtimes();
                    _staleCheckTimer.Start();
                    break;
            }
        }

        public IAsyncRelayCommand ReloadCommand { get; }

        private void CheckForStaleShowtimes()
        {
            // Only the first item is tested. If it is no longer sellable, the whole list reloads,
            // and Execute starts the async command without awaiting it.
            if (CurrentGoNowShowtimes != null && CurrentGoNowShowtimes.Count > 0)
            {
                if (!CurrentGoNowShowtimes[0].GoNowShowtime.Showtime.IsSellable(MobileApp.Instance?.SelectedTheater))
                {
                    ReloadCommand.Execute(null);
                }
            }
        }

        public async Task LoadGoNowData()
        {
            // With no theater selected, or a load already running, this returns with nothing
            // changed. A reload that arrives from the timer or an item's alert during a load is
            // dropped.
            if (!IsTheaterSelected || IsBusy)
            {
                return;
            }

            try
            {
                ShowTryAgain = false;
                IsBusy = true;
                // Pausing the timer during the fetch stops a stale check from starting a second
                // load. It restarts only after a successful load; after a failure it stays stopped
                // until the app resumes.
                _staleCheckTimer.Stop();
                // The empty collection is set before the await, so the list clears while data is
                // loading.
                CurrentGoNowShowtimes = new ObservableCollection<GoNowShowtimeViewModel>();
                RaisePropertyChanged(nameof(CurrentGoNowShowtimes));
                var goNowData = await _theaterClient.GetGoNowShowtimes(MobileApp.Instance.SelectedTheater.Id);
                // A null response or empty data leaves the list empty without showing Try Again.
                if (goNowData?.Data != null && goNowData.Data.Count > 0)
                {
                    var items = new List<GoNowShowtimeViewModel>();
                    foreach (var gns in goNowData.Data)
                    {
                        // Uses the same sellability test as the stale check, against the selected
                        // theater.
                        if (gns.Showtime.IsSellable(MobileApp.Instance?.SelectedTheater))
                        {
                            items.Add(new GoNowShowtimeViewModel(gns, RefreshData));
                        }
                    }

                    CurrentGoNowShowtimes?.AddRange(items);
                }

                RaisePropertyChanged(nameof(TheaterName));
                _staleCheckTimer.Start();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                // On failure the list is emptied and ShowTryAgain is set, so IsGoNowVisible
                // becomes false.
                CurrentGoNowShowtimes = new ObservableCollection<GoNowShowtimeViewModel>();
                ShowTryAgain = true;
            }
            finally
            {
                IsBusy = false;
                // Raised once IsBusy is cleared, because the value depends on IsBusy, ShowTryAgain
                // and the item count.
                RaisePropertyChanged(nameof(IsGoNowVisible));
                RaisePropertyChanged(nameof(CurrentGoNowShowtimes));
            }
        }

        private async Task RefreshData()
        {
            // Callers include the timer thread (through ReloadCommand) and each item's alert
            // callback, so the load is marshalled onto the main thread.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await LoadGoNowData();
            });
        }

        [RelayCommand]
        private void GoToTheaterPage()
        {
            // The sort-mode message is sent before the tab switch.
            var msg = new SetTheaterHomeSortModeMessage(TheaterHomeViewModel.ShowtimesMode.MoviesByShowtime);
            WeakReferenceMessenger.Default.Send(msg);
            SetActiveTab(MainPageTab.Theaters, null);
        }

        public bool IsTheaterSelected 
        { 
            get
            {
                return MobileApp.Instance?.SelectedTheater != null;
            }
        }

        public bool IsGoNowVisible
        {
            get
            {
                // Example: a theater is selected, there are 3 items, no error and no load running,
                // so this is true. During a load IsBusy makes it false.
                return IsTheaterSelected && (CurrentGoNowShowtimes?.Count > 0 && !ShowTryAgain) && !IsBusy;
            }
        }

        public string TheaterName
        {
            get
            {
                if (!IsTheaterSelected)
                {
                    return string.Empty;
                }
                return MobileApp.Instance.SelectedTheater.Name;
            }
        }

        /// <summary>
        /// Records a purchase-category event for SelectedGoNowShowtime, and returns quietly when
        /// none is selected.
        /// </summary>
        private void TrackAnalytics(string action)
        {
            if (SelectedGoNowShowtime == null)
            {
                return;
            }

            try
            {
                var additionalDataDict = new Dictionary<string, string>();
                if (Account.Instance.IsLoggedIn)
                {
                    additionalDataDict.Add("Customer Id", Account.Instance.Customer.Id.ToString());
                }
                else
                {
                    additionalDataDict.Add("Customer Id", "Guest");
                }
                additionalDataDict.Add("Movie Id", SelectedGoNowShowtime.Movie.LanrovoId.ToString());
                additionalDataDict.Add("ShowtimeId", SelectedGoNowShowtime.Showtime?.Id.ToString());

                Analytics.MeasureEvent(AnalyticsCategory.Purchase, additionalDataDict, false);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }
    }
}
