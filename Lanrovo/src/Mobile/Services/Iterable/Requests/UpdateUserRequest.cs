/*
 * Body for the users/update POST, with optional custom data fields nested under "dataFields".
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Requests
{
    public class UpdateUserRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "preferUserId")]
        public bool PreferUserId { get; set; }

        [JsonProperty(PropertyName = "dataFields")]
        public UserCustomFields CustomFields { get; set; }

        /// <summary>
        /// Newtonsoft calls this ShouldSerialize method, so dataFields is written only when
        /// CustomFields is non-null and AppActivityOptOut is true. If CustomFields is null or
        /// AppActivityOptOut is false, dataFields is omitted from the JSON.
        /// </summary>
        public bool ShouldSerializeCustomFields() => CustomFields?.AppActivityOptOut == true;
    }

    public class UserCustomFields
    {
        [JsonProperty(PropertyName = "appActivityOptOut")]
        public bool AppActivityOptOut { get; set; }
    }
}
