// Stand-in for the Android host's libraries: AndroidX, Firebase Cloud Messaging and Google Pay
// (Android.Gms.Wallet), the members the app calls. Notifications that the app shows are kept so
// a test can read them; the wallet shows no sheet, so nothing is ever paid.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            /// <summary>
            /// The context and channel id are ignored here, while AndroidX uses the channel id to
            /// post on that channel.
            /// </summary>
            public Builder(Context context, string channelId) { }

            /// <summary>
            /// Icon, color, auto-cancel, large icon and style are dropped. Only the title, text,
            /// content intent and actions reach the built Notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetStyle(Style style) => this;

            public Builder SetContentTitle(string title)
            {
                _notification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.ContentText = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder AddAction(Action action)
            {
                _notification.Actions.Add(action);
                return this;
            }

            /// <summary>
            /// Gives the same object on every call, so setters called after Build change a
            /// notification already built. AndroidX builds a new one each time.
            /// </summary>
            public Notification Build() => _notification;
        }

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Title = title;
                ActionIntent = intent;
            }

            public string Title { get; }
            public PendingIntent ActionIntent { get; }
        }

        public abstract class Style : Java.Lang.Object { }

        public class BigPictureStyle : Style
        {
            public BigPictureStyle BigPicture(Bitmap picture) => this;
        }
    }

    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        /// <summary>
        /// Static, so every manager that From returns shares one record of shown notifications.
        /// </summary>
        static readonly Dictionary<int, Notification> _shown = new();

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>The stand-in device lets the app post notifications.</summary>
        public bool AreNotificationsEnabled() => true;

        public void Notify(int id, Notification notification) => _shown[id] = notification;

        /// <summary>Stand-in only: the notifications shown so far, by id, for tests to read.</summary>
        public IReadOnlyDictionary<int, Notification> ShownNotifications => _shown;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>There are no Android resources here, so every color reads as 0.</summary>
        public static int GetColor(Context context, int id) => 0;
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatEditText : Android.Widget.EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void HandleIntent(Intent intent) { }
    }

    /// <summary>
    /// A push message: its data, and a notification part that travels in the data under the
    /// keys gcm.notification.title and gcm.notification.body.
    /// </summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        const string TitleKey = "gcm.notification.title";
        const string BodyKey = "gcm.notification.body";

        RemoteMessage(IDictionary<string, string> data) => Data = data;

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() =>
            Data.ContainsKey(TitleKey) || Data.ContainsKey(BodyKey)
                ? new Notification(Data.TryGetValue(TitleKey, out var title) ? title : null, Data.TryGetValue(BodyKey, out var body) ? body : null)
                : null;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly Dictionary<string, string> _data = new();

            public Builder(string to) { }

            public Builder AddData(string key, string value)
            {
                _data[key] = value;
                return this;
            }

            public RemoteMessage Build() => new RemoteMessage(new Dictionary<string, string>(_data));
        }
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object { }
}

namespace Android.Gms.Wallet
{
    public static class WalletConstants
    {
        public const int EnvironmentProduction = 1;
    }

    public static class WalletClass
    {
        public static PaymentsClient GetPaymentsClient(Activity activity, WalletOptions options) => new PaymentsClient();

        public sealed class WalletOptions : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public Builder SetEnvironment(int environment) => this;
                public WalletOptions Build() => new WalletOptions();
            }
        }
    }

    public sealed class PaymentDataRequest : Java.Lang.Object
    {
        /// <summary>
        /// The JSON is ignored and never checked here, while Google Pay parses it and rejects JSON
        /// it cannot read.
        /// </summary>
        public static PaymentDataRequest FromJson(string json) => new PaymentDataRequest();
    }

    public class PaymentsClient : Java.Lang.Object
    {
        public Android.Gms.Tasks.Task LoadPaymentData(PaymentDataRequest request) => new Android.Gms.Tasks.Task();
    }

    public static class AutoResolveHelper
    {
        /// <summary>No wallet sheet opens, so the activity never gets a payment result.</summary>
        public static void ResolveTask(Android.Gms.Tasks.Task task, Activity activity, int requestCode) { }
    }

    /// <summary>A result of the wallet sheet; none is ever made, so GetFromIntent finds none.</summary>
    public abstract class PaymentData : Java.Lang.Object
    {
        public static PaymentData GetFromIntent(Intent intent) => null;

        public abstract PaymentMethodToken PaymentMethodToken { get; }
        public abstract string ToJson();
    }

    public abstract class PaymentMethodToken : Java.Lang.Object
    {
        public abstract string Token { get; }
    }
}
