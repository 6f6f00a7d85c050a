/*
 * Holds the confirmed showtimes for a countdown screen and chooses the start time the timer counts
 * toward, keeping a show that has just started as the target for a set number of minutes
 * afterward.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TalvabexCountDownViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private string _timerTicketIcon;

        /// <summary>
        /// Re-notified only when the collection property is replaced, not when items are added or
        /// removed.
        /// </summary>
        public bool TicketsOnly => ConfirmedShowtimes.Count <= 0 || !ConfirmedShowtimes.First().HasConcessions;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(TicketsOnly))]
        private ObservableCollection<ConfirmationShowtimeMiniViewModel> _confirmedShowtimes = new();
        
        /// <summary>
        /// The amount of minutes the timer keeps going past the countdown ie 20
        /// </summary>
        [ObservableProperty]
        private int _minutesToDisplayMessageAfterCountDown = 20;

        /// <summary>
        /// The amount the TimeSpan ticker fires, ie every minute
        /// </summary>
        [ObservableProperty]
        private TimeSpan _timerElapsedInterval = TimeSpan.FromMinutes(1);

        public TalvabexCountDownViewModel()
        {
            
        }

        /// <summary>
        /// Keeps the first showtime while it is upcoming or started at most
        /// MinutesToDisplayMessageAfterCountDown minutes ago. With a 19:00 start and 20 minutes, it
        /// returns 19:00 at 19:15, but at 19:25 it takes the first later entry in list order. An
        /// empty list, or no later entry, returns default(DateTime).
        /// </summary>
        public DateTime GetNextShowtimeForTimer()
        {
            var retDateTime = new DateTime();

            if (ConfirmedShowtimes.Count <= 0)
                return retDateTime;
                
            var showtimeFirst = ConfirmedShowtimes.First();
            var now = DateTime.Now;

            if (showtimeFirst.StartTime > DateTime.Now)
                retDateTime = showtimeFirst.StartTime;
            else if (showtimeFirst.StartTime.AddMinutes(MinutesToDisplayMessageAfterCountDown) >= now)
                retDateTime = showtimeFirst.StartTime;
            else
            {
                var firstAfterNow = ConfirmedShowtimes.FirstOrDefault(x=> x.StartTime > DateTime.Now);
                if (firstAfterNow != null)
                    retDateTime = firstAfterNow.StartTime;
                else
                    retDateTime = new DateTime();
            }

            return retDateTime;
        }
    }
}
