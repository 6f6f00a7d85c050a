/*
 * The HTTP verbs GET, POST, PUT and DELETE, numbered zero through three.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    public enum ServiceMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
