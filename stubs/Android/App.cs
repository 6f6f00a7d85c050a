// Stand-in for the Android host: Android.App, Android.Content, Android.OS, Android.Util and
// Android.Net, the members the app calls. There is no device: contexts, activities and services
// are plain objects, and intents, bundles and pending intents just hold what is put in them.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        public Resources Resources { get; } = new Resources();

        /// <summary>No system services run here.</summary>
        public Java.Lang.Object GetSystemService(string name) => null;
    }

    public class ContextWrapper : Context { }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
    }

    public class Intent : Java.Lang.Object
    {
        /// <summary>
        /// Both arguments are ignored here, unlike Android, where they name the component that the
        /// intent starts.
        /// </summary>
        public Intent(Context packageContext, Type type) { }

        public string Action { get; set; }
        public Bundle Extras { get; private set; }

        /// <summary>
        /// The flags are dropped here, while Android adds them to the intent's flags.
        /// </summary>
        public void AddFlags(ActivityFlags flags) { }
        public void SetIdentifier(string identifier) { }
        public void PutExtra(string name, string value) => (Extras ??= new Bundle()).PutString(name, value);
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        FullSensor = 10,
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.App
{
    public class Application : ContextWrapper { }

    public class Service : ContextWrapper { }

    public class Activity : ContextWrapper
    {
        public ScreenOrientation RequestedOrientation { get; set; }
        public Window Window { get; } = new Window();
        /// <summary>
        /// Always null here, while Android gives the view that has focus.
        /// </summary>
        public View CurrentFocus { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        CancelCurrent = 0x10000000,
        Immutable = 0x04000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) => Intent = intent;

        /// <summary>The intent that tapping starts (stand-in only: there is nothing to tap).</summary>
        public Intent Intent { get; }

        /// <summary>
        /// The request code and flags are ignored, and each call makes a new object, unlike
        /// Android, where a matching pending intent can be returned, or cancelled first with
        /// CancelCurrent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    /// <summary>What a notification builder built.</summary>
    public class Notification : Java.Lang.Object
    {
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public List<AndroidX.Core.App.NotificationCompat.Action> Actions { get; } = new();
    }
}

namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject { }

    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> _values = new();

        public void PutString(string key, string value) => _values[key] = value;
        public ICollection<string> KeySet() => _values.Keys;
        public Java.Lang.Object Get(string key) => _values.TryGetValue(key, out var value) && value != null ? new Java.Lang.String(value) : null;
        public string GetString(string key) => GetString(key, null);
        public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var value) && value != null ? value : defaultValue;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>The stand-in screen has the baseline density.</summary>
        public float Density { get; set; } = 1f;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value * metrics.Density;
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public abstract string Scheme { get; }
        public abstract string Host { get; }
    }
}

namespace Android.Media
{
    // Named by a using in the app's push service; it calls nothing here.
    static class Placeholder { }
}
