/*
 * Parameterless asynchronous callback whose returned Task callers can await.
 */
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

public delegate Task RenewAuthTokenHandler();
