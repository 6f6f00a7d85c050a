/*
 * Describes a customer's pass for a special event: event id and name, a product id held as a
 * string, image, pass quantity and theater.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CustomerSpecialEventInfo
    {
        public int SpecialEventId { get; set; }
        public string SpecialEventName { get; set; }
        public string ProductId { get; set; }
        public string ImageUrl { get; set; }
        public int PassQuantity { get; set; }
        public string TheaterName { get; set; }
    }
}
