/*
 * Checks and requests push permission, opens settings, sets the app icon badge count, and turns a
 * notification payload of any type into a LanrovoRemoteNotification.
 */
using System.Threading.Tasks;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.Services
{
    public interface IPushNotificationHelper
    {
        Task<bool> PushNotificationsAllowed();

        void OpenSettings();

        Task<bool> EnablePushNotificationsForDevice();

        Task<bool> HasUserPreviouslyDeniedNotifications();

        void SetAppIconBadgeCount(int badgeCount);

        LanrovoRemoteNotification ParseNotification<T>(T data);
    }
}
