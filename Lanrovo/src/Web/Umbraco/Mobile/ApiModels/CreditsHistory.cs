/*
 * Wraps credit history items in a list that the constructor starts empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CreditsHistory
    {
        public List<CreditHistoryItem> CreditHistoryItems { get; set; }

        public CreditsHistory()
        {
            CreditHistoryItems = new List<CreditHistoryItem>();
        }
    }
}
