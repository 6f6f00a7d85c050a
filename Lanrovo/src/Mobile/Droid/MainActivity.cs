using Android.Content;
using AndroidX.AppCompat.App;
using Lanrovo.Mobile.Platforms;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The app's Android activity, as registered with the services.
    /// </summary>
    public interface IMainActivity
    {
    }

    /// <summary>
    /// The single activity that hosts the app; the platform creates it once at launch.
    /// </summary>
    public class MainActivity : AppCompatActivity, IMainActivity
    {
        public static MainActivity Instance { get; private set; }

        public MainActivity()
        {
            Instance = this;
        }

        /// <summary>
        /// The platform hands the activity each intent that starts it. A tapped push notification
        /// carries the push's fields as extras, and the app then opens on the notifications page.
        /// </summary>
        public void OnNewIntent(Intent intent)
        {
            if (new DroidPushNotificationsHelper().ParseNotification(intent?.Extras) != null)
            {
                App.LaunchedFromNotificationReceived = true;
            }
        }
    }
}
