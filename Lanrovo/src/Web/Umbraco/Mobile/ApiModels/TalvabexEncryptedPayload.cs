/*
 * Holds two key strings and a payload string together.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TalvabexEncryptedPayload
    {
        public string Key1 { get; set; }
        public string Key2 { get; set; }
        public string Payload { get; set; }
    }
}
