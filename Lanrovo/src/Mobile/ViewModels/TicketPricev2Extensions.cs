/*
 * Wraps a ticket price in a line-item view model; a null price throws in that constructor.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public static class TicketPricev2Extensions
    {
        public static BuyTicketsLineItemViewModel ToBuyTicketsLineItemViewModel(this TicketPricev2 ticketPrice)
        {
            return new BuyTicketsLineItemViewModel(ticketPrice);
        }
    }
}
