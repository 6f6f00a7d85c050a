/*
 * Purchase request body; its custom_events holds purchase entries that carry items, total and
 * currency.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class PurchaseCompletedRequest : BaseCustomEventRequest
	{
		[JsonProperty(PropertyName = "custom_events")]
		public List<PurchaseCustomEventInfo> CustomEvents { get; set; }
	}
}
