/*
 * Wraps one loyalty event, flagged as an accumulation or a redemption, with its date. The
 * constructor fills both detail objects, so the flags, not null checks, show which applies.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyTransaction
    {
        public bool IsAccumulation { get; set; }

        public bool IsRedemption { get; set; }

        public LoyaltyAccumulation LoyaltyAccumulation { get; set; }

        public LoyaltyRedemption LoyaltyRedemption { get; set; }

        public DateTime EventDate { get; set; }

        public LoyaltyTransaction()
        {
            LoyaltyAccumulation = new LoyaltyAccumulation();
            LoyaltyRedemption = new LoyaltyRedemption();
        }
    }
}
