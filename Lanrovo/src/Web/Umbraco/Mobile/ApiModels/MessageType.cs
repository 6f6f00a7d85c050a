/*
 * Message severities; zero is Information, so an unset value reads as Information.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public enum MessageType
    {
        Information = 0,
        Warning,
        Error
    }
}
