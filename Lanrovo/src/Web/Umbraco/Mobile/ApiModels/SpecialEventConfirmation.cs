/*
 * A PurchaseConfirmation extended with the customer's special event info and the event's display
 * content.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SpecialEventConfirmation : PurchaseConfirmation
    {
        public CustomerSpecialEventInfo CustomerSpecialEventInfo { get; set; }
        public SpecialEvent SpecialEvent { get; set; }
    }
}
