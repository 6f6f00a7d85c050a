/*
 * Describes one ordered concession product: name, variant, quantity, image, decimal subtotal,
 * product id and an ingredient note.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ConcessionItem
    {
        public string ProductName { get; set; }
        public string ProductVariantName { get; set; }
        public int Quantity { get; set; }
        public string ConcessionItemImageUrl { get; set; }
        public decimal ProductSubTotal { get; set; }
        public int ProductId { get; set; }
        public string IngredientNote { get; set; }
    }
}
