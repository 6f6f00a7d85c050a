/*
 * Carries a customer's point balance and pending and expiring point counts, each count paired with
 * a display message, plus a list of rule texts that starts empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PointsSummary
    {
        public int CustomerId { get; set; }
        public int PointBalance { get; set; }
        public int PendingPoints { get; set; }
        public string PendingPointsMessage { get; set; }
        public int ExpiringPoints { get; set; }
        public string ExpiringPointsMessage { get; set; }
        public List<string> Rules { get; set; }
        public PointsSummary()
        {
            Rules = new List<string>();
        }
    }
}
