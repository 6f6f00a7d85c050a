/*
 * Fields every event request shares, with the JSON names Newtonsoft writes for them. The three
 * request types derive from it and add only their custom_events list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Facebook.Requests
{
	public class BaseCustomEventRequest
    {
        [JsonProperty(PropertyName = "event")]
        public string Event { get; set; }
        /// <summary>
        /// Both tracking fields are ints that the Facebook service sets to 1 or 0.
        /// </summary>
        [JsonProperty(PropertyName = "advertiser_tracking_enabled")]
        public int AdvertiserTrackingEnabled { get; set; }
        [JsonProperty(PropertyName = "application_tracking_enabled")]
        public int ApplicationTrackingEnabled { get; set; }
        [JsonProperty(PropertyName = "advertiser_id")]
        public string AdvertiserId { get; set; }
        [JsonProperty(PropertyName = "anon_id")]
        public string AnonId { get; set; }
        /// <summary>
        /// The key contains literal brackets, and the value is EmailHelper's hash of the customer
        /// email.
        /// </summary>
        [JsonProperty(PropertyName = "ud[em]")]
        public string HashedEmail { get; set; }
        [JsonProperty(PropertyName = "extinfo")]
        public List<object> ExtendedDeviceInfo { get; set; }
	}
}
