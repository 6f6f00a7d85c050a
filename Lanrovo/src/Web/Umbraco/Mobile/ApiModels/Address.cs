namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Shipping address of a customer or of a shippable reward.
    /// </summary>
    public class Address
    {
        public string Name { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
