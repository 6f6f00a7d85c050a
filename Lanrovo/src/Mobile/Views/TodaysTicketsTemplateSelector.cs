/*
 * Shows today's showtime confirmations as ticket items and concession confirmations as SIAT views,
 * and other items with an empty template.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class TodaysTicketsTemplateSelector : ViewDataTemplateSelector
    {
        public TodaysTicketsTemplateSelector()
        {
            Register<ConfirmationShowtimeMiniViewModel, TicketForTodayItemView>();
            Register<ConcessionConfirmationMiniViewModel, TodaysSIATView>();
        }
    }
}
