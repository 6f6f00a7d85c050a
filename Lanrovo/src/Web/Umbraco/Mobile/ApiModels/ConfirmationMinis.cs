/*
 * Bundles ticket and concession confirmation summaries in two separate lists, both started empty
 * so either kind can be returned alone.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfirmationMinis
    {

        public List<TicketConfirmationMini> TicketConfirmationMinis { get; set; }
        public List<ConcessionConfirmationMini> ConcessionConfirmationMinis { get; set; }

        public ConfirmationMinis()
        {
            TicketConfirmationMinis = new List<TicketConfirmationMini>();
            ConcessionConfirmationMinis = new List<ConcessionConfirmationMini>();
        }
    }
}
