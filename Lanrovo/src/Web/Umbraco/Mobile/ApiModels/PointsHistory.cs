/*
 * Wraps loyalty transactions in one list, which the constructor creates empty so callers can add
 * to it without a null check.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PointsHistory
    {
        public List<LoyaltyTransaction> LoyaltyTransactions { get; set; }
        public PointsHistory()
        {
            LoyaltyTransactions = new List<LoyaltyTransaction>();
        }
    }
}
