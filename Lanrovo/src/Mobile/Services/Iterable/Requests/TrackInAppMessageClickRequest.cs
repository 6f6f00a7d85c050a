/*
 * Body for the trackInAppClick POST: the user's email and id, the message id, and the URL that was
 * clicked, all plain strings under camelCase JSON names.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class TrackInAppMessageClickRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }

        [JsonProperty(PropertyName = "clickedUrl")]
        public string ClickedUrl { get; set; }
    }
}
