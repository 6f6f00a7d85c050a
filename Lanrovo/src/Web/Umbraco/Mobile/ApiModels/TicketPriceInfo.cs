/*
 * Carries ticket pricing values: a discount, a list of ticket prices, and several flags and
 * decimal amounts.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TicketPriceInfo
    {
        public TicketPriceInfo()
        {
            // Starts empty so callers can add prices without first checking for null.
            TicketPrices = new List<TicketPricev2>();
        }

        public Discount Discount { get; set; }
        public List<TicketPricev2> TicketPrices { get; set; }
        public bool ShowEstimatedSavings { get; set; }
        public int MaxTicketsForSaving { get; set; }
        public decimal SubscriptionsTicketPrice { get; set; }
        public decimal MaxTicketPrice { get; set; }
        public decimal OnlineWebSurcharge { get; set; }
    }
}
