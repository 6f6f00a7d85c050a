/*
 * Callback given the full request URL and a start flag.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate void FirebasePerformancebHandler(string fullRequestUrl, bool start);
