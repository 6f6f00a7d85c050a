/*
 * Combines a total message with a list of loyalty result messages; the list starts null because no
 * constructor creates it.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyConfirmation
    {
        public string TotalMessage { get; set; }

        public List<LoyaltyResultMessage> LoyaltyResultMessages { get; set; }
    }
}
