/*
 * Records one loyalty point earning event for a customer: its type, detail, date, points and
 * optional theater, plus the result code and message from adding points.
 */
using System;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyAccumulation
    {
        public int Id { get; set; }

        public int CustomerId { get; set; }

        public AccumulationType Type { get; set; }

        public string Detail { get; set; }

        public DateTime Date { get; set; }

        public int Points { get; set; }

        /// <summary>
        /// Nullable, so an accumulation can carry no theater id.
        /// </summary>
        public int? TheaterId { get; set; }

        public string TheaterName { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The code of results when adding points
        /// </summary>
        public AddLoyaltyPointsResultType ResultCode { get; set; }

        /// <summary>
        /// The loyalty message
        /// </summary>
        public LoyaltyResultMessage LoyaltyResultMessage { get; set; }

        /// <summary>
        /// Pending and refunded are two independent flags; neither is derived from the other here.
        /// </summary>
        public bool IsPending { get; set; }
        public bool IsRefunded { get; set; }

        public string MovieImageUrl { get; set; }
    }
}
