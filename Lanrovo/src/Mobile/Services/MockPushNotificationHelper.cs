using System.Threading.Tasks;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.Services
{
    /// <summary>
    /// Every query returns true, so this reports notifications as allowed and also as previously
    /// denied.
    /// </summary>
    public class MockPushNotificationHelper : IPushNotificationHelper
    {
        public MockPushNotificationHelper()
        {
        }

        Task<bool> IPushNotificationHelper.EnablePushNotificationsForDevice()
        {
            return Task.FromResult(true);
        }

        Task<bool> IPushNotificationHelper.HasUserPreviouslyDeniedNotifications()
        {
            return Task.FromResult(true);
        }

        void IPushNotificationHelper.OpenSettings()
        {
        }

        /// <summary>
        /// Ignores the data and returns an empty notification.
        /// </summary>
        LanrovoRemoteNotification IPushNotificationHelper.ParseNotification<T>(T data)
        {
            return new LanrovoRemoteNotification();
        }

        Task<bool> IPushNotificationHelper.PushNotificationsAllowed()
        {
            return Task.FromResult(true);
        }

        void IPushNotificationHelper.SetAppIconBadgeCount(int badgeCount)
        {
        }
    }
}
