/*
 * Body for the updateEmail POST: the user's current email and current user id, together with the
 * new email address to switch to.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class UpdateEmailRequest
    {
        [JsonProperty(PropertyName = "currentEmail")]
        public string CurrentEmail { get; set; }

        [JsonProperty(PropertyName = "currentUserId")]
        public string CurrentUserId{ get; set; }

        [JsonProperty(PropertyName = "newEmail")]
        public string NewEmail { get; set; }

    }
}
