/*
 * Reply to getMessages. It reads the "inAppMessages" array into Messages, alongside the base
 * fields.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class GetMessagesResponse : IterableApiResponse
    {
        [JsonProperty(PropertyName = "inAppMessages")]
        public List<Message> Messages { get; set; }
    }
}
