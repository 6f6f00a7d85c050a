/*
 * Short special event confirmation for listings; unlike the ticket and subscription minis, it does
 * not implement IConfirmationMini.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SpecialEventConfirmationMini
    {
        public long Confirmation { get; set; }
        public string Email { get; set; }
        public string TheaterName { get; set; }
        public DateTime TransactionDate { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
    }
}
