using System;
using System.Collections.Generic;
using System.Linq;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Utilities;
using Newtonsoft.Json;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Keeps the push notifications the device received, in the app's data folder, and tells
    /// listeners (the Home page's bell) how many are still unviewed.
    /// </summary>
    public class NotificationsMgr
    {
        private const string DataDir = "data";
        private const string NotificationsFilename = "notifications.json";

        private readonly object _sync = new object();
        private List<LanrovoRemoteNotification> _notifications = new List<LanrovoRemoteNotification>();

        public static NotificationsMgr Instance { get; } = new NotificationsMgr();

        private EventHandler<NotificationCounts> _notificationCountsChanged;

        /// <summary>
        /// Raised whenever the saved notifications change. A new subscriber is told the current
        /// counts at once, so a page made after Init (the Home page's bell) starts right.
        /// </summary>
        public event EventHandler<NotificationCounts> NotificationCountsChanged
        {
            add
            {
                _notificationCountsChanged += value;
                value?.Invoke(this, GetCounts());
            }
            remove => _notificationCountsChanged -= value;
        }

        private NotificationsMgr()
        {
        }

        private IFileHandler FileHandler => ServiceHelper.GetService<IFileHandler>();

        /// <summary>
        /// Loads the notifications saved on earlier runs and reports their counts. A damaged file
        /// is logged and the list starts empty.
        /// </summary>
        public void Init()
        {
            lock (_sync)
            {
                try
                {
                    if (FileHandler.FileExists(DataDir, NotificationsFilename))
                    {
                        _notifications = JsonConvert.DeserializeObject<List<LanrovoRemoteNotification>>(FileHandler.ReadAllText(DataDir, NotificationsFilename))
                            ?? new List<LanrovoRemoteNotification>();
                    }
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                    _notifications = new List<LanrovoRemoteNotification>();
                }
            }

            RaiseCountsChanged();
        }

        /// <summary>
        /// Stores a received notification (newest first), replacing an earlier copy with the same
        /// message id, and reports the new counts.
        /// </summary>
        public void SaveNotification(LanrovoRemoteNotification notification)
        {
            if (notification == null)
            {
                return;
            }

            lock (_sync)
            {
                if (notification.Received == default)
                {
                    notification.Received = DateTime.Now;
                }

                _notifications.RemoveAll(n => n.MessageId != 0 && n.MessageId == notification.MessageId);
                _notifications.Insert(0, notification);
                Save();
            }

            RaiseCountsChanged();
        }

        public List<LanrovoRemoteNotification> GetNotifications()
        {
            lock (_sync)
            {
                return _notifications.ToList();
            }
        }

        /// <summary>
        /// Stamps the notification as viewed now (once) and reports the new counts.
        /// </summary>
        public void MarkViewed(LanrovoRemoteNotification notification)
        {
            lock (_sync)
            {
                if (notification == null || notification.Viewed != null)
                {
                    return;
                }

                notification.Viewed = DateTime.Now;
                Save();
            }

            RaiseCountsChanged();
        }

        public void DeleteNotification(LanrovoRemoteNotification notification)
        {
            lock (_sync)
            {
                if (!_notifications.Remove(notification))
                {
                    return;
                }

                Save();
            }

            RaiseCountsChanged();
        }

        private void Save()
        {
            try
            {
                FileHandler.WriteAllText(DataDir, NotificationsFilename, JsonConvert.SerializeObject(_notifications));
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        private NotificationCounts GetCounts()
        {
            lock (_sync)
            {
                return new NotificationCounts { UnviewedNotifications = _notifications.Count(n => n.Viewed == null) };
            }
        }

        private void RaiseCountsChanged() => _notificationCountsChanged?.Invoke(this, GetCounts());
    }
}
