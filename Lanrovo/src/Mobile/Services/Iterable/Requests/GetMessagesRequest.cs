/*
 * Parameters for fetching in-app messages. IterableServiceClient.GetMessagesAsync reads only
 * UserId and Count into the query string and sends no body.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class GetMessagesRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }
    }
}
