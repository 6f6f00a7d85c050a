/*
 * Asynchronous callback that receives a username and password and returns an awaitable Task.
 */
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate Task SaveUpdatedCredentials(string username, string password);
