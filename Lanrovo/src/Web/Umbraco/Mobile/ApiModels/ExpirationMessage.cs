/*
 * Pairs an expiration message type from the framework enum with its text.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ExpirationMessage
    {
        public Framework.Enums.Customer.ExpirationMessageType MessageType { get; set; }

        public string Message { get; set; }
    }
}
