/*
 * Holds a username and password; JsonProperty makes Newtonsoft.Json read and write them as
 * lowercase username and password.
 */
using Newtonsoft.Json;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Credentials
    {
        [JsonProperty(PropertyName = "username")]
        public string UserName { get; set; }
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
    }
}
