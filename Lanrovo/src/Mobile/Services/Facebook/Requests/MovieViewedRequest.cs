/*
 * Request body for a movie view: the shared fields plus plain events under custom_events.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class MovieViewedRequest : BaseCustomEventRequest
	{
		[JsonProperty(PropertyName = "custom_events")]
		public List<BaseCustomEventInfo> CustomEvents { get; set; }
	}
}
