/*
 * Body for the trackInAppOpen POST. It identifies the user by email and user id, and the opened
 * message by MessageId.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class TrackInAppMessageOpenRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }
    }
}
