// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes (not served by NuGet here): the members
// this app calls, written from its callers. Nothing is sent anywhere; what is tracked is kept in memory.
using System.Collections.Concurrent;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The services the app started; there is no backend, so starting them records them only.
        /// </summary>
        public static Type[] StartedServices { get; private set; } = Array.Empty<Type>();

        public static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services) => StartedServices = services;

        public static void SetUserId(string userId) => UserId = userId;
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Each tracked event with a copy of its properties, oldest first.
        /// </summary>
        public static ConcurrentQueue<(string Name, Dictionary<string, string> Properties)> Events { get; } = new();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Events.Enqueue((name, properties == null ? null : new Dictionary<string, string>(properties)));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static ConcurrentQueue<Exception> Errors { get; } = new();

        public static void TrackError(Exception exception) => Errors.Enqueue(exception);
    }
}
