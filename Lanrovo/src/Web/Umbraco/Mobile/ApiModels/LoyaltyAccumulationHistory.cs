/*
 * Holds a list of accumulations that starts empty, with AccumulationsCount stored separately
 * rather than computed from the list's length.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyAccumulationHistory
    {
        public List<LoyaltyAccumulation> AccumulationHistory { get; set; }

        public int AccumulationsCount { get; set; }

        public LoyaltyAccumulationHistory()
        {
            AccumulationHistory = new List<LoyaltyAccumulation>();
        }
    }
}
