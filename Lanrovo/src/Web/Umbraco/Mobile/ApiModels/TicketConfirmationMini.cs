/*
 * Compact ticket confirmation for history lists, implementing IConfirmationMini, with confirmation
 * number, email, refund flag, theater, concession flag, showtime minis, order and pickup data, and
 * transaction date.
 */
using System;
using System.Collections.Generic;
using Lanrovo.Mobile.Resources.Text;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TicketConfirmationMini : IConfirmationMini
    {
        public long Confirmation { get; set; }
        public string Email { get; set; }
        public bool IsRefund { get; set; }
        public string TheaterName { get; set; }
        public int TheaterId { get; set; }
        public bool IsConcessionsEnabled { get; set; }
        public List<ConfirmationShowtimeMini> ShowtimeMinis { get; set; }
        public string OrderNumber { get; set; }
        public DateTime PickupTime { get; set; }
        public int PennyTransactionId { get; set; }
        public int FulFillmentTypeId { get; set; }
        public DateTime TransactionDate { get; set; }
        public int SACPurchaseOffsetValue { get; set; }

        /// <summary>
        /// ShowtimeMinis starts empty, so a confirmation can list its showtimes without a null
        /// check, while OrderNumber stays null and PickupTime holds DateTime.MinValue until set.
        /// </summary>
        public TicketConfirmationMini()
        {
            ShowtimeMinis = new List<ConfirmationShowtimeMini>();
        }
    }
}
