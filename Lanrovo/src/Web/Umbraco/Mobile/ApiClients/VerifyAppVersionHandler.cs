/*
 * Synchronous callback given the server, URL and method, all as strings.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate void VerifyAppVersionHandler(string requestServer, string requestUrl, string method);
