/*
 * One line in a purchase event. Id holds a movie or showtime id as text, and Price is a ticket
 * price or a concession subtotal.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class PurchaseItem
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }
		[JsonProperty(PropertyName = "quantity")]
		public int Quantity { get; set; }
		[JsonProperty(PropertyName = "type")]
		public string Type { get; set; }
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		[JsonProperty(PropertyName = "price")]
		public decimal Price { get; set; }
	}
}
