/*
 * Body for the registerDeviceToken POST: the user's email and id, a PreferUserId flag, and a
 * nested Device object that serializes as a JSON object under "device".
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class RegisterDeviceRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "device")]
        public Device Device { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "preferUserId")]
        public bool PreferUserId { get; set; }
    }

    /// <summary>
    /// Nested under "device". Token, Platform and ApplicationName are free strings and are not
    /// checked here.
    /// </summary>
    public class Device
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "applicationName")]
        public string ApplicationName { get; set; }
    }
}
