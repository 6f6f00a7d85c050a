/*
 * Body for the trackInAppClose POST: the user's email and id, the message id, and a CloseAction
 * string passed through unchanged under "closeAction".
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class TrackInAppMessageCloseRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }

        [JsonProperty(PropertyName = "closeAction")]
        public string CloseAction { get; set; }
    }
}
