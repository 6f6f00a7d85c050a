/*
 * One entry of custom_events. Newtonsoft writes each property under the JSON key given in its
 * attribute.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class BaseCustomEventInfo
	{
		[JsonProperty(PropertyName = "_eventName")]
		public string EventName { get; set; }
        [JsonProperty(PropertyName = "fb_content_type")]
        public string ContentType { get; set; }
        [JsonProperty(PropertyName = "fb_content_id")]
        public string ContentId { get; set; }
	}
}
