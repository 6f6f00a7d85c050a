/*
 * Callback taking a name; properties defaults to null when it is omitted.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate void LeaveBreadcrumbHandler(string name, IDictionary<string, string>? properties = null);
