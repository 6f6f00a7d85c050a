/*
 * Lightweight counterpart of PurchaseConfirmationHistory built from the Mini confirmation types,
 * with a fourth list for special events.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PurchaseHistoryMini
    {
        public List<TicketConfirmationMini> TicketConfirmationMinis { get; set; }
        public List<SubscriptionConfirmationMini> SubscriptionConfirmationMinis { get; set; }
        public List<ConcessionConfirmationMini> ConcessionConfirmationMinis { get; set; }
        public List<SpecialEventConfirmationMini> SpecialEventConfirmationMinis { get; set; }
       
        /// <summary>
        /// All four lists start empty, so a category with no purchases is an empty list rather than
        /// null; the ticket and subscription minis both implement IConfirmationMini.
        /// </summary>
        public PurchaseHistoryMini()
        {
            TicketConfirmationMinis = new List<TicketConfirmationMini>();
            SubscriptionConfirmationMinis = new List<SubscriptionConfirmationMini>();
            ConcessionConfirmationMinis = new List<ConcessionConfirmationMini>();
            SpecialEventConfirmationMinis = new List<SpecialEventConfirmationMini>();
        }
    }
}
