/*
 * Purchase entry that adds the item list, the summed value and the currency to the base event
 * fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class PurchaseCustomEventInfo : BaseCustomEventInfo
	{
		[JsonProperty(PropertyName = "fb_content")]
		public List<PurchaseItem> Items { get; set; }
		[JsonProperty(PropertyName = "_valueToSum")]
		public decimal ValueToSum { get; set; }
		[JsonProperty(PropertyName = "fb_currency")]
		public string Currency { get; set; }
	}
}
