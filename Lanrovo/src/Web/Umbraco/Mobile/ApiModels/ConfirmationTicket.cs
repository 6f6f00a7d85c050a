/*
 * Describes one ticket line; the nullable prices let a missing price or original price stay null
 * instead of reading as zero.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConfirmationTicket
    {
        public int Quantity { get; set; }
        public string TicketType { get; set; }
        public string Seat { get; set; }
        public decimal? TicketPrice { get; set; }
        public decimal? OriginalTicketPrice { get; set; }
        public string DiscountPriceDescription { get; set; }
        public string TicketFeeDescription { get; set; }
    }
}
