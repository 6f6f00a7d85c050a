/*
 * Resolves services from the MAUI application's container unless a custom provider has been set.
 * The override is static, so it takes precedence for every caller until ClearCustomServiceProvider
 * runs.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lanrovo.Mobile.Utilities
{
    public static class ServiceHelper
    {
        private static IServiceProvider _customServiceProvider;

        public static TService GetService<TService>() => (_customServiceProvider ?? Current).GetService<TService>();

        public static IServiceProvider Current =>
                  IPlatformApplication.Current.Services;

        public static void SetCustomServiceProvider(IServiceProvider serviceProvider) { _customServiceProvider = serviceProvider; }
        public static void ClearCustomServiceProvider() { _customServiceProvider = null; }
    }

}
