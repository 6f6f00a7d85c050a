/*
 * Body for the inAppConsume POST. It carries the user's email and user id, the message id and a
 * DeleteAction string, serialized under the camelCase names shown.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class InAppConsumeRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }

        [JsonProperty(PropertyName = "deleteAction")]
        public string DeleteAction { get; set; }
    }
}
