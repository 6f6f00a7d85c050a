/*
 * Pairs ticket confirmations with concession confirmations in one object.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TodayConfirmations
    {
        public TodayConfirmations()
        {
            // Both lists start empty, so a result with nothing to report holds empty lists, not
            // nulls.
            TicketConfirmations = new List<TicketConfirmation>();
            ConcessionConfirmations = new List<ConcessionConfirmation>();
        }

        public List<TicketConfirmation> TicketConfirmations { get; set; }
        public List<ConcessionConfirmation> ConcessionConfirmations { get; set; }
    }
}
