/*
 * Carries the client id, client secret and grant type of an OAuth token request.
 */
namespace Lanrovo
{
    public class OAuthRequestToken
    {
        public string client_id { get; set; }
        public string client_secret { get; set; }
        public string grant_type { get; set; }
    }
}
