/*
 * Lazily builds one shared Optimizely client the first time Instance is read, under a lock so that
 * concurrent first reads build only one. The client polls its project config over HTTP, using the
 * SDK key from the app environment and the polling interval (minutes) and blocking timeout
 * (seconds) from app settings. Errors raised inside the SDK go to the app's exception log through
 * OptimizelyErrorHandler.
 */
using System;
using OptimizelySDK;
using OptimizelySDK.Config;

namespace Lanrovo.Mobile.Services.Optimizely
{
    public class OptimizelyConfiguration
    {
        readonly static object padlock = new object();
        static OptimizelySDK.Optimizely _instance;

        public static OptimizelySDK.Optimizely Instance
        {
            get
            {
                lock (padlock)
                {
                    if (_instance == null)
                    {
                        // If Init throws, _instance stays null and the exception leaves the
                        // getter, so the next read of Instance tries to build the client again.
                        Init();
                    }
                }
                return _instance;
            }
        }

        static void Init()
        {
            var projectConfigManager = new HttpProjectConfigManager.Builder()
                    .WithSdkKey(MobileApp.Instance.AppEnvironment.OptimizelyKey)
                    .WithPollingInterval(TimeSpan.FromMinutes(MobileApp.Instance.Settings.OptimizelyPollingMinutes))
                    .WithBlockingTimeoutPeriod(TimeSpan.FromSeconds(MobileApp.Instance.Settings.OptimizelyTimeoutSeconds))
                    .WithErrorHandler(new OptimizelyErrorHandler())
                    .Build();

            _instance = new OptimizelySDK.Optimizely(projectConfigManager);
        }
    }

    public class OptimizelyErrorHandler : OptimizelySDK.ErrorHandler.IErrorHandler
    {
        public void HandleError(Exception exception)
        {
            MobileApp.Instance.LogException(exception);
        }
    }
}
