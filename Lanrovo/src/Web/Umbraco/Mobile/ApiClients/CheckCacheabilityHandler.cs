/*
 * Callback that returns true or false for a named item's cacheability.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate bool CheckCacheabilityHandler(string name);
