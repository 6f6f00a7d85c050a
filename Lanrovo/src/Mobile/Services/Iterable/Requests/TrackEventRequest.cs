/*
 * Body for the events/track POST. Every field except EventName is nullable and marked
 * NullValueHandling.Ignore, so a null field is left out of the JSON rather than sent as null.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class TrackEventRequest
    {
        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string? Email { get; set; }

        /// <summary>
        /// This field has no Ignore setting of its own, so how a null value is handled falls to the
        /// serializer's settings.
        /// </summary>
        [JsonProperty("eventName")]
        public string EventName { get; set; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string? Id { get; set; }

        [JsonProperty("createdAt", NullValueHandling = NullValueHandling.Ignore)]
        public int? CreatedAt { get; set; }

        [JsonProperty("dataFields", NullValueHandling = NullValueHandling.Ignore)]
        public object? DataFields { get; set; }

        [JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
        public string? UserId { get; set; }

        [JsonProperty("campaignId", NullValueHandling = NullValueHandling.Ignore)]
        public int? CampaignId { get; set; }

        [JsonProperty("templateId", NullValueHandling = NullValueHandling.Ignore)]
        public int? TemplateId { get; set; }
    }
}
