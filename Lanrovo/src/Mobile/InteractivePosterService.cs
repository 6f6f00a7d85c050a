/*
 * Response containers for a customer's ticket and concession confirmations, in full form and in
 * short form, each with a flag telling whether online confirmations are included. Both
 * constructors create empty lists, so a new response has no null collections until a caller
 * replaces them.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Collections.Generic;

namespace Lanrovo.Mobile
{
    public class MyConfirmatonsResponse
    {
        /// <summary>
        /// Nothing here sets this flag, so it stays false unless the filler sets it.
        /// </summary>
        public bool IncludesOnlineConfirmations { get; set; }

        public List<TicketConfirmation> TicketConfirmations { get; set; }

        public List<ConcessionConfirmation> ConcessionConfirmations { get; set; }

        public MyConfirmatonsResponse()
        {
            TicketConfirmations = new List<TicketConfirmation>();
            ConcessionConfirmations = new List<ConcessionConfirmation>();
        }
    }

    public class MyConfirmatonMinisResponse
    {
        public bool IncludesOnlineConfirmations { get; set; }

        public List<TicketConfirmationMini> TicketConfirmationMinis { get; set; }

        public List<ConcessionConfirmationMini> ConcessionConfirmationMinis { get; set; }

        public MyConfirmatonMinisResponse()
        {
            TicketConfirmationMinis = new List<TicketConfirmationMini>();
            ConcessionConfirmationMinis = new List<ConcessionConfirmationMini>();
        }
    }
}
