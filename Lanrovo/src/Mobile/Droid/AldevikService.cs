using Com.Aldevik.Roktsdk;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Starts the Aldevik ad SDK for the app's activity.
    /// </summary>
    public class AldevikService : IAldevikService
    {
        public void InitializeSDK(string clientKey)
        {
            // Instance is null while the SDK's Java side is not loaded; nothing is started then.
            Aldevik.Instance?.Init(clientKey, AppInfo.Current.VersionString, MainActivity.Instance);
        }
    }
}
