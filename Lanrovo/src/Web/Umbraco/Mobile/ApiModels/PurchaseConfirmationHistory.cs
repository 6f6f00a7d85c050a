/*
 * Groups full confirmations by kind, tickets, subscriptions and concessions, in three lists the
 * constructor creates empty, so a history with no purchases of a kind holds an empty list, not
 * null.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PurchaseConfirmationHistory
    {
        public List<TicketConfirmation> TicketConfirmations { get; set; }
        public List<SubscriptionConfirmation> SubscriptionConfirmations { get; set; }
        public List<ConcessionConfirmation> ConcessionConfirmations { get; set; }
        public PurchaseConfirmationHistory()
        {
            TicketConfirmations = new List<TicketConfirmation>();
            SubscriptionConfirmations = new List<SubscriptionConfirmation>();
            ConcessionConfirmations = new List<ConcessionConfirmation>();
        }
    }
}
