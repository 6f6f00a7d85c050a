/*
 * Tracks progress toward a subscription tier on two measures, tickets and visits, each with a
 * threshold, current count, pending count and message, plus a benefits header and list.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SubscriptionTier
    {
        public string SubscriptionTierHeader { get; set; }
        /// <summary>
        /// Thresholds and counts are plain integers set by the caller; nothing here compares them
        /// or builds the status messages.
        /// </summary>
        public int TicketsThreshold { get; set; }
        public int VisitsThreshold { get; set; }
        public int TicketsCurrentProgressCount { get; set; }
        public int VisitsCurrentProgressCount { get; set; }
        public string TicketsRemainingStatusMessage { get; set; }
        public string VisitsRemainingStatusMessage { get; set; }
        public string SubscriptionTierBenefitsHeader { get; set; }
        public List<string> SubscriptionTierBenefits { get; set; }
        public int TicketsPendingCount { get; set; }
        public int VisitsPendingCount { get; set; }
        public string TicketsPendingMessage { get; set; }
        public string VisitsPendingMessage { get; set; }

        /// <summary>
        /// Only the benefits list is created here, and it starts empty.
        /// </summary>
        public SubscriptionTier()
        {
            SubscriptionTierBenefits = new List<string>();
        }
    }
}
