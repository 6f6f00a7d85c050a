namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Price of one ticket product with its discount; a null DiscountPrice means no discount.
    /// </summary>
    public class TicketPricev2
    {
        public int CatalogId { get; set; }
        public int ProductId { get; set; }
        public int VariantId { get; set; }
        public string Name { get; set; }
        public decimal OriginalPrice { get; set; }
        public decimal? DiscountPrice { get; set; }
    }
}
