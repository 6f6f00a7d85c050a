/*
 * Picks a ticket, SIAT or subscription transaction view for each order item by its exact runtime
 * type, so subclasses do not match.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class OrdersTemplateSelector : ViewDataTemplateSelector
    {
        public OrdersTemplateSelector()
        {
            Register<TicketMiniTransactionViewModel, TicketTransactionView>();
            Register<SIATTransactionViewModel, SIATTransactionView>();
            Register<SubscriptionTransactionViewModel, SubscriptionTransactionView>();
        }
    }
}
