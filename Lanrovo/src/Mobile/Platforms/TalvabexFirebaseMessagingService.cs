/*
 * Receives Firebase Cloud Messaging tokens and messages on Android and turns each message into a
 * shown system notification. A new token is stored in settings under a lock, and it starts device
 * registration once the app environment is set. Messages reach ProcessTalvabexNotification through
 * OnMessageReceived, either directly or after HandleIntent rebuilds one from a raw intent. They
 * are parsed by DroidPushNotificationsHelper, shown with an optional image and action buttons
 * chosen by category, and then saved through NotificationsMgr. The parsed message id serves as
 * both the notification id and the PendingIntent request code, which ties together the
 * notification, its tap and its buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Lanrovo.Mobile.Common;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Firebase.Messaging;
using Microsoft.Maui.Devices;

namespace Lanrovo.Mobile.Platforms
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public partial class TalvabexFirebaseMessagingService : FirebaseMessagingService
    {
        // Static, so token writes are serialized across service instances.
        static object _pushTokenLock = new object();
        static readonly string TAG = "TalvabexPush";


        public override void OnNewToken(string token)
        {
            try
            {
                // Null or empty tokens are dropped before anything is stored or registered.
                if (string.IsNullOrEmpty(token))
                {
                    return;
                }

                base.OnNewToken(token);
                lock(_pushTokenLock)
                {
                    Settings.TalvabexPushToken = token;
                }
                MobileApp.Instance?.TraceDebug(TAG, $" --- Firebase Push Token Received == {token}");

                // Without an app environment, registration is skipped, but the token is still
                // saved in settings.
                if (MobileApp.Instance?.AppEnvironment != null)
                {
                    // Started without awaiting, so this method returns while registration runs.
                    MobileApp.Instance?.RegisterMobileDeviceAsync(true);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            // A null message returns before the base handler is called.
            if (message == null)
            {
                return;
            }

            try
            {
                base.OnMessageReceived(message);
                // Here a "known source" only means the message has a non-null Data dictionary.
                if (IsNotificationFromKnownSource(message))
                {
                    ProcessTalvabexNotification(message);
                }
                else
                {
                    MobileApp.Instance?.TraceWarn(TAG, "Push notification data was null. Was not probably sent from a known source.");
                }

            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        //NOTE: firebase stopped firing onMessageReceived events in certain cases.  This was to the request of Google. This additional
        //      method was to capture those onto MessageReceived. 
        public override void HandleIntent(Intent intent)
        {
            try
            {
                // Only intents that carry extras and whose action contains "RECEIVE", in any
                // letter case, are rebuilt here. Any other intent, including one with no action or
                // no extras, goes to the base implementation.
                if (intent != null && intent.Extras != null && intent.Action != null && intent.Action.Contains("RECEIVE", StringComparison.OrdinalIgnoreCase))
                {
                    using var builder = new RemoteMessage.Builder("FirebaseMessagingService");
                    //The Notification on an intent bundles keys to (class=<json>) for non-primitives. If you know decode them,
                    //they would look like "gcm.notification.body" instead of "gcm.notification.body(class=<some-escaped-json-dotnet-object"
                    //thee are the raw values we get from Azure.  For that reason, we just take the raw string values.
                    foreach (var key in intent.Extras.KeySet())
                    {
                        // Each extra is stored as a string through ToString. A null extra value
                        // throws here, and the catch below then hands the intent to the base
                        // class.
                        builder.AddData(key, intent.Extras.Get(key).ToString());
                    }

                    // The rebuilt message goes straight to OnMessageReceived, so the base class
                    // does not also handle this intent.
                    OnMessageReceived(builder.Build());
                }
                else
                {
                    base.HandleIntent(intent);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                // After a failure, the intent is still passed to the base class for its default
                // handling.
                base.HandleIntent(intent);
            }
        }


        // No source key is inspected, so any message with a data dictionary is processed.
        bool IsNotificationFromKnownSource(RemoteMessage message)
        { 
            if(message.Data == null)
            {
                return false;
            }

            return true;
        }

        void ProcessTalvabexNotification(RemoteMessage message)
        {
            // The helper holds no instance state, so a new one per message is enough. Parsing
            // returns null when the title or body is missing, and then nothing is shown or saved.
            var notification = new DroidPushNotificationsHelper()?.ParseNotification(message);
            if (notification != null && !string.IsNullOrEmpty(notification.Title) && !string.IsNullOrEmpty(notification.Message))
            {
                Bitmap image = null;
                // An image is fetched only when an attachment URL was parsed. Without one, the
                // notification has no large icon or big picture.
                if (!string.IsNullOrEmpty(notification.AttachmentUrl))
                {
                    image = GetBitmapFromUrl(notification.AttachmentUrl);
                }
                // The message's data dictionary is passed on, so its keys become intent extras for
                // the tap and the buttons.
                SendLocalNotification(notification.Title, notification.Message, image, message.Data, notification.Category, notification.MessageId);

                //Save it to notification manager
                NotificationsMgr.Instance.SaveNotification(notification);
            }
        }

        //Create and show a simple notification containing the received FCM message.
        void SendLocalNotification(string title, string messageBody, Bitmap image, IDictionary<string,string> data, string category, int messageId)
        {
            using var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // Adds message_id unless a key with that name in any letter case is already present.
            // ParseNotification(Bundle) reads it back, so an opened notification keeps the id it
            // was shown with.
            if (!data.Keys.Contains("message_id", StringComparer.OrdinalIgnoreCase))
            {
                data.Add("message_id", messageId.ToString());
            }

            // Every data entry, message_id included, is copied onto the tap intent as a string
            // extra.
            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }

            // CancelCurrent replaces an earlier PendingIntent with the same request code and equal
            // intent. Immutable is required for PendingIntents from Android 12.
            var flags = PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable;
            // Using messageId as the request code gives each notification its own PendingIntent.
            // Two pushes with the same random id would share one.
            var pendingIntent = PendingIntent.GetActivity(this, messageId, intent, flags);
            var color = AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.splashscreen_background);

            // On Android 8 and later, the notification is shown only if a channel with this id
            // exists.
            var notificationBuilder = new AndroidX.Core.App.NotificationCompat.Builder(this, DroidPushNotificationsHelper.NOTIFICATIONS_CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.notification_icon_small)
                .SetColor(color)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            try
            {
                // Buttons are added only from Android 10, checked through the MAUI device version.
                if (DeviceInfo.Version >= new Version(10, 0))
                {
                    AddActionButtons(category, notificationBuilder, data, messageId);
                }

                if (image != null) //If we have an image, add it below the standard notification.
                {
                    // The same bitmap serves as the collapsed large icon and the expanded big
                    // picture.
                    notificationBuilder.SetLargeIcon(image);

                    using var bigPictureStyle = new AndroidX.Core.App.NotificationCompat.BigPictureStyle()
                        .BigPicture(image);

                    notificationBuilder.SetStyle(bigPictureStyle);
                }

                var notificationManager = AndroidX.Core.App.NotificationManagerCompat.From(this);
                // Posting with an id already in use replaces the notification shown under that id.
                notificationManager.Notify(messageId, notificationBuilder.Build());
            }
            finally
            {
                // The builder is disposed even when adding actions or notifying throws. The
                // exception still reaches OnMessageReceived's catch.
                notificationBuilder?.Dispose();
            }
        }

        // Maps the category to one or two button identifiers, for example "Info" gives Learn More
        // then Get Tickets. A null or empty category skips this, and an unknown one gives no
        // buttons.
        void AddActionButtons(string category, AndroidX.Core.App.NotificationCompat.Builder notificationBuilder, IDictionary<string, string> data, int messageId)
        {
            if (!string.IsNullOrEmpty(category))
            {
                List<AndroidX.Core.App.NotificationCompat.Action> actions = null;
                switch (category)
                {
                    case "AddToWatchList":
                        actions = CreateActions(new[] { "AddToWatchList" }, data, messageId);
                        break;
                    case "AddToWatchListviewTrailer":
                        actions = CreateActions(new[] { "AddToWatchList", "ViewTrailer" }, data, messageId);
                        break;
                    case "BookNow":
                        actions = CreateActions(new[] { "BookNow" }, data, messageId);
                        break;
                    case "GetTickets":
                        actions = CreateActions(new[] { "GetTickets" }, data, messageId);
                        break;
                    case "Info":
                        actions = CreateActions(new[] { "LearnMore", "GetTickets" }, data, messageId);
                        break;
                    case "LearnMore":
                        actions = CreateActions(new[] { "LearnMore" }, data, messageId);
                        break;
                    case "OrderNow3Pd":
                        actions = CreateActions(new[] { "OrderNow3Pd" }, data, messageId);
                        break;
                    case "OrderNowFb":
                        actions = CreateActions(new[] { "OrderNowFb" }, data, messageId);
                        break;
                    case "RedeemNow":
                        actions = CreateActions(new[] { "RedeemNow" }, data, messageId);
                        break;
                    case "ShopNow":
                        actions = CreateActions(new[] { "ShopNow" }, data, messageId);
                        break;
                    case "TicketsOnSale":
                        actions = CreateActions(new[] { "ViewTrailer", "GetTickets" }, data, messageId);
                        break;
                    case "UpgradeNow":
                        actions = CreateActions(new[] { "UpgradeNow" }, data, messageId);
                        break;
                    case "ViewTrailer":
                        actions = CreateActions(new[] { "ViewTrailer" }, data, messageId);
                        break;
                    default:
                        actions = new List<AndroidX.Core.App.NotificationCompat.Action>();
                        break;
                }

                // Buttons appear in list order, so "TicketsOnSale" shows View Trailer before Get
                // Tickets.
                actions.ForEach((action) =>
                {
                    notificationBuilder.AddAction(action);
                });
            }
        }

        // All buttons share the notification's messageId as request code. CreateAction keeps their
        // intents distinct through the identifier.
        List<AndroidX.Core.App.NotificationCompat.Action> CreateActions(IEnumerable<string> actionNames, IDictionary<string, string> data, int messageId)
        {
            var actions = new List<AndroidX.Core.App.NotificationCompat.Action>();
            foreach (var actionName in actionNames)
            {
                actions.Add(CreateAction(actionName, GetActionTitle(actionName), data, messageId));
            }
            return actions;
        }

        // "OrderNow3Pd" and "OrderNowFb" both give "Order Now", and an unknown identifier gives
        // "Action".
        string GetActionTitle(string actionName)
        {
            string title;
            switch (actionName)
            {
                case "AddToWatchList":
                    title = "Remind Me";
                    break;
                case "BookNow":
                    title = "Book Now";
                    break;
                case "GetTickets":
                    title = "Get Tickets";
                    break;
                case "LearnMore":
                    title = "Learn More";
                    break;
                case "OrderNow3Pd":
                    title = "Order Now";
                    break;
                case "OrderNowFb":
                    title = "Order Now";
                    break;
                case "RedeemNow":
                    title = "Redeem Now";
                    break;
                case "ShopNow":
                    title = "Shop Now";
                    break;
                case "UpgradeNow":
                    title = "Upgrade Now";
                    break;
                case "ViewTrailer":
                    title = "View Trailer";
                    break;
                default:
                    title = "Action";
                    break;
            }
            return title;
        }

        AndroidX.Core.App.NotificationCompat.Action CreateAction(string identifier, string title, IDictionary<string, string> data, int messageId)
        {
            // Each button intent opens MainActivity with the same data extras as the tap intent,
            // plus the button's identifier.
            using var intent = new Intent(this, typeof(MainActivity));
            // The identifier is part of intent equality, so buttons sharing the request code do
            // not cancel each other's PendingIntent under CancelCurrent. Intent.setIdentifier
            // exists from Android 10, which matches the version check before AddActionButtons.
            intent.SetIdentifier(identifier);

            foreach (string key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }

            var flags = PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable;
            var pendingIntent = PendingIntent.GetActivity(this, messageId, intent, flags);

            // The button reuses the small notification icon next to its label.
            return new AndroidX.Core.App.NotificationCompat.Action(Resource.Drawable.notification_icon_small, title, pendingIntent);
        }
    }
}
