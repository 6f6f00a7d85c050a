namespace Lanrovo.Mobile
{
    /// <summary>
    /// One server environment the app can run against. MobileApp saves the chosen one by Name,
    /// and the API clients and web pages are addressed from BaseServiceUrl and BaseWebUrl.
    /// </summary>
    public class AppEnvironment
    {
        public string Name { get; init; }

        public string AutomationId => Name?.Replace(" ", string.Empty);

        /// <summary>
        /// Release mode reports to production analytics and writes no exception log files.
        /// </summary>
        public bool IsReleaseMode { get; init; }

        public string BaseServiceUrl => AppEnvironments.ServiceUrl;

        public string BaseWebUrl => AppEnvironments.ServiceUrl;

        /// <summary>
        /// Keys of the third-party services; null where this environment has none, which leaves
        /// that service off.
        /// </summary>
        public string OptimizelyKey { get; init; }
        public string IterableKey { get; init; }
        public string FacebookKey { get; init; }
        public string FacebookAppId { get; init; }
        public string AldevikSDKAccountId { get; init; }
    }
}
