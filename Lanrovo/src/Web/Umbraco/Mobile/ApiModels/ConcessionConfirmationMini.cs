/*
 * Summarizes a concession order for lists and implements IConfirmationMini. In place of
 * ConcessionConfirmation's objects it keeps the theater name and id, one ConcessionsString for all
 * items, an IsRefund flag instead of refund records, and a numeric Confirmation value. No
 * constructor runs, so its strings are null until set.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces;
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConcessionConfirmationMini : IConfirmationMini
    {
        public long Confirmation { get; set; }
        public string Email { get; set; }
        public string OrderNumber { get; set; }
        public string TheaterName { get; set; }
        public int TheaterId { get; set; }
        public string Title { get; set; }
        public bool IsRefund { get; set; }
        public string MovieImageUrl { get; set; }
        public DateTime StartTime { get; set; }
        public int ShowTimeId { get; set; }
        public string ConcessionItemImageUrl { get; set; }
        public string ConcessionInstructionHeader { get; set; }
        public string ConcessionInstruction { get; set; }
        public decimal ConcessionsDeliveryFee { get; set; }
        public string ConcessionFulfillmentMessage { get; set; }
        public string ConcessionDeliveryMessage { get; set; }
        public string ConcessionsString { get; set; }
        public int FulFillmentTypeId { get; set; }
        public DateTime PickupTime { get; set; }
        public DateTime TransactionDate { get; set; }
    }
}
