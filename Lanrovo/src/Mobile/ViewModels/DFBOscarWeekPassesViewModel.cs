/*
 * Shows a passes entry and, when tapped, opens the passes web page modally with this item's
 * SpecialEventId. The IsBusy flag prevents a second page from opening while one navigation is
 * still under way.
 */
using System;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class DFBOscarWeekPassesViewModel : TalvabexViewModel
    {
        public string SectionTitle { get; set; }
        public string TotalPasses { get; set; }
        public string TheaterName { get; set; }
        public string OscarMovieImageUrl { get; set; }

        public ICommand PassesTappedCommand { get; }

        /// <summary>
        /// Copied into Parameters only when the tap runs, so it must be set before the command
        /// fires.
        /// </summary>
        public int SpecialEventId { get; set; }

        public DFBOscarWeekPassesViewModel()
        {
            PassesTappedCommand = new Command(PassesTapped);
        }

        private async void PassesTapped()
        {
            // A tap that arrives while IsBusy is set is dropped, so repeated taps open one page.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                var parameters = new Parameters()
                {
                    SpecialEventId = this.SpecialEventId
                };

                await NavigateModal<DFBOscarWeekPassesWebViewModel, Parameters>(parameters);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, because an async void method has no caller
                // to observe them.
                MobileApp.Instance?.LogException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public class Parameters
        {
            public int SpecialEventId { get; set; }
        }
    }
}
