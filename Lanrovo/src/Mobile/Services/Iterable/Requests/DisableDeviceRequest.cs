/*
 * JSON body for the disableDevice POST: the device token plus the user's email and user id, under
 * camelCase names.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class DisableDeviceRequest
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
    }
}
