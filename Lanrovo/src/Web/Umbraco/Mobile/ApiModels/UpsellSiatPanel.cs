/*
 * Holds three text fields for a panel together with a confirmation showtime, a theater and an
 * integer transaction id.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class UpsellSiatPanel
    {
        public string Header { get; set; }
        public string OfferText { get; set; }
        public string UpsellPanelCTAText { get; set; }
        public ConfirmationShowtime ConfirmationShowtime { get; set; }
        public BasicTheater BasicTheater { get; set; }
        public int PennyTransactionId { get; set; }
    }
}
