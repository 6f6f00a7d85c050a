/*
 * Body for the trackPushOpen POST. Unlike in TrackEventRequest, CampaignId and TemplateId are
 * non-nullable ints here, so they hold 0 when not set, next to the string ids.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class TrackPushOpenRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "campaignId")]
        public int CampaignId { get; set; }

        [JsonProperty(PropertyName = "templateId")]
        public int TemplateId { get; set; }

        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }
    }
}
