/*
 * Holds the data for sharing one movie's showtimes at one theater. The constructor wraps each
 * start time in its own ShowtimeShareItemViewModel, so `startTimes` must be non-null. The
 * select-all checkbox then pushes its state onto every wrapped item. Each `[ObservableProperty]`
 * field becomes a generated property that raises change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ShowtimesShareViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private List<StartTimeViewModel> _startTimes;
        [ObservableProperty]
        private BasicTheater _theater;
        [ObservableProperty]
        private BasicMovie _movie;
        [ObservableProperty]
        private List<ShowtimeShareItemViewModel> _sellableStartTimes;

        [ObservableProperty]
        private bool _isAllChecked;

        /// <summary>
        /// Copies `IsAllChecked` onto every item in `SellableStartTimes`. It overwrites any boxes
        /// the user ticked one by one, in both directions.
        /// </summary>
        [RelayCommand]
        private void AllCheckBoxChanged()
        {
            foreach (var item in SellableStartTimes)
            {
                item.IsChecked = IsAllChecked;
            }
        }

        /// <summary>
        /// Formats the app-wide selected date with the current culture as full weekday name, full
        /// month name and day without a leading zero.
        /// </summary>
        public string ShowDate => MobileApp.Instance.SelectedDate.ToString("dddd, MMMM d");

        public ShowtimesShareViewModel(BasicTheater theater, BasicMovie movie, List<StartTimeViewModel> startTimes)
        {
            Theater = theater;
            Movie = movie;
            StartTimes = startTimes;
            SellableStartTimes = StartTimes.Select(startTimeVm => new ShowtimeShareItemViewModel(movie, theater, startTimeVm.Showtime, false)).ToList();
        }
    }
}
