/*
 * Request body for the app activation event: the shared fields plus a list of plain events under
 * custom_events.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class ActivateAppRequest : BaseCustomEventRequest
    {
        [JsonProperty(PropertyName = "custom_events")]
        public List<BaseCustomEventInfo> CustomEvents { get; set; }
	}
}
