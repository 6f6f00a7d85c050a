/*
 * Holds remote notifications in first-in, first-out order; the whole queue can also be replaced
 * through its setter.
 */
using Lanrovo.Mobile.Utilities;
using System.Collections.Generic;

namespace Lanrovo.Mobile.Services
{
    public interface IRemoteNotificationQueue
    {
        Queue<LanrovoRemoteNotification> RemoteNotifications { get; set; }

        void AddToQueue(LanrovoRemoteNotification notification);

        LanrovoRemoteNotification RemoveFromQueue();
    }
}
