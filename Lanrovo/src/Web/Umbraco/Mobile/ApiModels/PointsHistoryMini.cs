/*
 * Same shape as PointsHistory but holds LoyaltyTransactionMini items, in a list the constructor
 * creates empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PointsHistoryMini
    {
        public List<LoyaltyTransactionMini> LoyaltyTransactions { get; set; }
        public PointsHistoryMini()
        {
            LoyaltyTransactions = new List<LoyaltyTransactionMini>();
        }
    }
}
