/*
 * Holds a gift card's number, name and decimal balance.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class GiftCard
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public decimal Balance { get; set; }
    }
}
