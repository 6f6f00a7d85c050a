/*
 * A named ticket price tied to catalog, product and variant integer ids, with the decimal price.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TicketPrice
    {
        public int CatalogId { get; set; }
        public int ProductId { get; set; }
        public int VariantId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}
