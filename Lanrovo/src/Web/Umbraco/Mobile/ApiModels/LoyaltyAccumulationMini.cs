/*
 * Carries a reduced set of LoyaltyAccumulation fields: id, customer, type, name, points, date,
 * movie image and the pending and refunded flags, without theater or result details.
 */
using System;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyAccumulationMini
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }

        public AccumulationType Type { get; set; }

        public string Name { get; set; }

        public int Points { get; set; }
        public DateTime Date { get; set; }

        public string MovieImageUrl { get; set; }

        public bool IsPending { get; set; }

        public bool IsRefunded { get; set; }
    }
}
