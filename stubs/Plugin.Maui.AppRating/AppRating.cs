// Stand-in for Plugin.Maui.AppRating (not served by NuGet here): the members this app calls, written
// from its callers. An app-store service: it records each request to rate the app and, as the plugin
// does on Android, hands the app's store listing to the phone.
using System.Collections.Concurrent;

namespace Plugin.Maui.AppRating
{
    public interface IAppRating
    {
        Task PerformRatingOnStoreAsync(string packageName, string applicationId, string productId);
    }

    public class AppRating : IAppRating
    {
        public static AppRating Default { get; } = new AppRating();

        /// <summary>
        /// The package names the app asked the store to rate, oldest first.
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new();

        public Task PerformRatingOnStoreAsync(string packageName, string applicationId, string productId)
        {
            Requests.Enqueue(packageName);
            return Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(new Uri($"market://details?id={packageName}"));
        }
    }
}

// The app names this namespace with `using` but takes no type from it.
namespace Plugin.AppRating { static class Marker { } }
