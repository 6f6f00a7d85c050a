/*
 * Callback that builds a string-to-string dictionary of app info headers.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate Dictionary<string, string> GenerateAppInfoHeadersHandler();
