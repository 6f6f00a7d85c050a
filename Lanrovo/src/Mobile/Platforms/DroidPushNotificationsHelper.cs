using System;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Lanrovo.Mobile.Common;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Iterable;
using Lanrovo.Mobile.Utilities;
using Firebase.Messaging;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;


namespace Lanrovo.Mobile.Platforms
{
    public class DroidPushNotificationsHelper : IPushNotificationHelper
    {
        static readonly string TAG = "TalvabexPush";

        public static readonly string NOTIFICATIONS_CHANNEL_ID = "TalvabexNotifications";
        public static readonly string NOTIFICATIONS_CHANNEL_NAME = "Notifications";
        public static readonly string NOTIFICATIONS_CHANNEL_DESC = "Receive notifications about upcoming movies and other promotions";

        public void OpenSettings()
        {
            AppInfo.ShowSettingsUI();
        }

        public async Task<bool> EnablePushNotificationsForDevice()
        {
            // POST_NOTIFICATIONS is a runtime permission only from Android 13. Below that, this
            // method always returns false without prompting.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13 requires permissions
            {
                var status = await Permissions.CheckStatusAsync<Permissions.PostNotifications>();
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }

                status = await Permissions.RequestAsync<Permissions.PostNotifications>();
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public Task<bool> PushNotificationsAllowed()
        {
            // Reflects the user's notification setting for the app on every Android version, not
            // only 13 and later.
#if ANDROID
            return Task.FromResult(AndroidX.Core.App.NotificationManagerCompat.From(Microsoft.Maui.ApplicationModel.Platform.AppContext).AreNotificationsEnabled());
#else
            return Task.FromResult(AndroidX.Core.App.NotificationManagerCompat.From(MainActivity.Instance).AreNotificationsEnabled());
#endif
        }

        public async Task<bool> HasUserPreviouslyDeniedNotifications()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) // Android 13 only
            {
                return true;
            }

            var status = await PushNotificationsAllowed();

            // Counts as denied only when notifications are off and the app has recorded an earlier
            // denial.
            return !status && Settings.HasUserDeniedRemoteNotifications;
        }

        public void SetAppIconBadgeCount(int badgeCount)
        {
        }

        /// <summary>
        /// Dispatches on the runtime type. Anything other than RemoteMessage or Bundle, including
        /// null, gives null.
        /// </summary>
        public LanrovoRemoteNotification ParseNotification<T>(T data)
        {
            if(data is RemoteMessage message)
            {
                return ParseNotification(message);
            }

            if(data is Bundle bundle)
            {
                return ParseNotification(bundle);
            }

            return null;
        }

        LanrovoRemoteNotification ParseNotification(RemoteMessage message)
        {
            LanrovoRemoteNotification notification = null;

            if (message == null)
            {
                MobileApp.Instance.TraceError(TAG, "Parse Notification - RemoteMessage is null");
                return notification;
            }

            var fcmNotification = message.GetNotification();

            // Data keys win over the FCM notification payload. With no "alert_title" key, the
            // title falls back to the notification's Title; if both are missing, nothing is
            // parsed.
            var title = message.Data.TryGetValue("alert_title", out string alertTitle) ? alertTitle : fcmNotification?.Title;
            var body = message.Data.TryGetValue("message", out string messageBody) ? messageBody : fcmNotification?.Body;

            if (!String.IsNullOrEmpty(title) && !String.IsNullOrEmpty(body))
            {
                notification = new LanrovoRemoteNotification();
                notification.Title = title;
                notification.Message = body;
                // Range 0 to Int32.MaxValue - 1. The value becomes the Android notification id, so
                // two pushes could collide, though rarely.
                notification.MessageId = new System.Random().Next(0, Int32.MaxValue);

                if (message.Data.TryGetValue("image_resource_name", out string imageResourceName))
                {
                    notification.ImageResourceName = imageResourceName;
                }

                if (message.Data.TryGetValue("navigation_url", out string navigationUrl))
                {
                    notification.NavigationUrl = navigationUrl;
                }

                // NavigationUrl must be assigned first, because the UTM helper is given the
                // notification itself.
                if (!string.IsNullOrWhiteSpace(notification.NavigationUrl))
                {
                    UrlHelper.GetUTMFromNagigationUrl(notification.NavigationUrl, notification);
                }

                if (message.Data.TryGetValue("attachment_url", out string attachmentUrl))
                {
                    notification.AttachmentUrl = attachmentUrl;
                }

                if (message.Data.TryGetValue("category", out string category))
                {
                    notification.Category = category;
                }

                // A non-numeric movie_id, e.g. "abc", leaves MovieId unset instead of failing the
                // parse.
                if (message.Data.TryGetValue("movie_id", out string movieIdValue) && Int32.TryParse(movieIdValue, out int movieId))
                {
                    notification.MovieId = movieId;
                }

                if (message.Data.TryGetValue("trailer_id", out string trailerIdValue) && Int32.TryParse(trailerIdValue, out int trailerId))
                {
                    notification.TrailerId = trailerId;
                }

                if (message.Data.TryGetValue("showdate", out string showdateValue))
                {
                    notification.ShowdateString = showdateValue;
                }

                if (message.Data.TryGetValue("info_url", out string infoUrl))
                {
                    notification.InfoUrl = infoUrl;
                }

                if (message.Data.TryGetValue("source", out string notificationSource))
                {
                    notification.Source = GetNotificationSourceEnumValue(notificationSource);
                }

                if(message.Data.TryGetValue("default_cta_text", out string ctaDefaultText))
                {
                    notification.CTA_Default_Text = ctaDefaultText;
                }

                // On the push path, malformed itbl JSON throws out of ProcessIterableValues. The
                // catch in OnMessageReceived then takes it, and no notification is shown.
                if(message.Data.TryGetValue("itbl", out string itblJson))
                {
                    ProcessIterableValues(notification, itblJson);
                }
            }
            else
            {
                MobileApp.Instance.TraceError(TAG, "Parse Notification - Push notification did not contain alert_title, and/or message.");
            }
            return notification;
        }

        LanrovoRemoteNotification ParseNotification(Bundle bundle)
        {
            LanrovoRemoteNotification notification = null;

            if(bundle == null)
            {
                MobileApp.Instance.TraceError(TAG, "Parse Notification - Bundle is null");
                return notification;
            }

            var title = bundle.GetString("alert_title", string.Empty);
            var body = bundle.GetString("message", String.Empty);

            // Unlike the RemoteMessage path, a whitespace-only title or body is rejected here, and
            // there is no fallback to FCM notification fields.
            if (!String.IsNullOrWhiteSpace(title) && !String.IsNullOrWhiteSpace(body))
            {
                notification = new LanrovoRemoteNotification();
                notification.Title = title;
                notification.Message = body;

                var imageResourceName = bundle.GetString("image_resource_name", String.Empty);
                if (!String.IsNullOrWhiteSpace(imageResourceName))
                {
                    notification.ImageResourceName = imageResourceName;
                }

                var navigationUrl = bundle.GetString("navigation_url", String.Empty);
                if (!string.IsNullOrWhiteSpace(navigationUrl))
                {
                    notification.NavigationUrl = navigationUrl;
                }

                if (!string.IsNullOrWhiteSpace(notification.NavigationUrl))
                {
                    UrlHelper.GetUTMFromNagigationUrl(notification.NavigationUrl, notification);
                }

                var attachmentUrl = bundle.GetString("attachment_url", String.Empty);
                if (!string.IsNullOrWhiteSpace(attachmentUrl))
                {
                    notification.AttachmentUrl = attachmentUrl;
                }

                var category = bundle.GetString("category", String.Empty);
                if (!string.IsNullOrWhiteSpace(category))
                {
                    notification.Category = category;
                }

                if (int.TryParse(bundle.GetString("movie_id", String.Empty), out int movieId))
                {
                    notification.MovieId = movieId;
                }

                if (int.TryParse(bundle.GetString("trailer_id", String.Empty), out int trailerId))
                {
                    notification.TrailerId = trailerId;
                }

                var showdateValue = bundle.GetString("showdate", String.Empty);
                if (!string.IsNullOrWhiteSpace(showdateValue))
                {
                    notification.ShowdateString = showdateValue;
                }

                var infoUrl = bundle.GetString("info_url", String.Empty);
                if (!string.IsNullOrWhiteSpace(infoUrl))
                {
                    notification.InfoUrl = infoUrl;
                }

                // MessageId comes from the extra that SendLocalNotification added, so the opened
                // notification keeps the id it was shown with. Without the extra, it stays at its
                // default.
                if (int.TryParse(bundle.GetString("message_id", String.Empty), out int messageId))
                {
                    notification.MessageId = messageId;
                }

                var notificationSource = bundle.GetString("source", String.Empty);
                if (!string.IsNullOrEmpty(notificationSource))
                {
                    notification.Source = GetNotificationSourceEnumValue(notificationSource);
                }

                var itblJson = bundle.GetString("itbl");
                if (!string.IsNullOrWhiteSpace(itblJson))
                {
                    ProcessIterableValues(notification, itblJson);
                }
            }
            else
            {
                MobileApp.Instance.TraceError(TAG, "ParseNotification - Push notification did not contain alert_title, and/or message.");
            }
            return notification;
        }

        NotificationSource GetNotificationSourceEnumValue(string source)
        {
            // Case-sensitive: "Azure" maps to Undefined.
            switch (source)
            {
                case "azure":
                    return NotificationSource.Azure;
                case "iterable":
                    return NotificationSource.Iterable;
                default:
                    return NotificationSource.Undefined;
            }
        }

        void ProcessIterableValues(LanrovoRemoteNotification notification, string iterableJson)
        {
            IterableNotificationMetaData metaData = JsonConvert.DeserializeObject<IterableNotificationMetaData>(iterableJson);
            notification.CampaignId = metaData.CampaignId;
            notification.TemplateId = metaData.TemplateId;
            notification.SourceMessageId = metaData.MessageId;
        }
    }
}
