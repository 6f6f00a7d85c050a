using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The environments the app knows. Every one is served from the address in the
    /// LANROVO_SERVICE_URL environment variable (default http://127.0.0.1:5080, the API server
    /// on this machine), read each time it is asked for.
    /// </summary>
    public static class AppEnvironments
    {
        const string ServiceUrlVariable = "LANROVO_SERVICE_URL";
        const string DefaultServiceUrl = "http://127.0.0.1:5080";

        internal static string ServiceUrl
        {
            get
            {
                var url = Environment.GetEnvironmentVariable(ServiceUrlVariable);
                return (string.IsNullOrWhiteSpace(url) ? DefaultServiceUrl : url.Trim()).TrimEnd('/');
            }
        }

        public static AppEnvironment Development { get; } = new() { Name = "Development" };
        public static AppEnvironment QA1 { get; } = new() { Name = "QA 1" };
        public static AppEnvironment QA2 { get; } = new() { Name = "QA 2" };
        public static AppEnvironment QA3 { get; } = new() { Name = "QA 3" };
        public static AppEnvironment QA4 { get; } = new() { Name = "QA 4" };
        public static AppEnvironment QA5 { get; } = new() { Name = "QA 5" };
        public static AppEnvironment ProductionTest { get; } = new() { Name = "Production Test" };
        public static AppEnvironment ProductionRelease { get; } = new() { Name = "Production Release", IsReleaseMode = true };

        public static List<AppEnvironment> Items { get; } = new()
        {
            Development, QA1, QA2, QA3, QA4, QA5, ProductionTest, ProductionRelease
        };
    }
}
