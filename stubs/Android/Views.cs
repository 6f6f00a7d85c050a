// Stand-in for the Android host: Android.Views, Android.Widget, Android.Graphics, Android.Text and
// Android.Webkit, the members the app calls. Views are plain objects: nothing is drawn, laid out
// or loaded (there is no screen and no browser engine).
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;

namespace Android.Views
{
    public interface IMenuItem : Android.Runtime.IJavaObject { }

    public class View : Java.Lang.Object
    {
        public View(Context context) { }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Width { get; }
        public int Height { get; }
        public IBinder WindowToken { get; }

        public void ClearFocus() { }
        public void SetBackgroundColor(Color color) { }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) { }
        public void RemoveAllViews() { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public View DecorView { get; }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        /// <summary>-1 leaves the screen at the user's brightness.</summary>
        public float ScreenBrightness { get; set; } = -1f;

        /// <summary>
        /// Copies only ScreenBrightness here, while Android copies each field that differs and
        /// returns a mask of what changed.
        /// </summary>
        public void CopyFrom(WindowManagerLayoutParams other) => ScreenBrightness = other.ScreenBrightness;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public abstract class InputMethodManager : Java.Lang.Object
    {
        public abstract bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags);
    }
}

namespace Android.Views.Animations
{
    // Named by a using in the app's entry mapper; it calls nothing here.
    static class Placeholder { }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }

        public TextUtils.TruncateAt? Ellipsize { get; set; }
        public Drawable TextCursorDrawable { get; } = new Drawable();

        public void SetMaxLines(int maxLines) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }
}

namespace Android.Graphics
{
    public struct Color { }

    public class Bitmap : Java.Lang.Object { }

    public static class BitmapFactory
    {
        // No Android decoder here: like any JNI call, it finds no Java object.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => null;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public void SetTint(Color tint) { }
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt
        {
            End,
        }
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback : Android.Runtime.IJavaObject { }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public enum ClientError
    {
        Timeout = -8,
    }

    public enum CacheModes
    {
        NoCache = 2,
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        public abstract ClientError ErrorCode { get; }
        public abstract string Description { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public CacheModes CacheMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public int MinimumFontSize { get; set; }
        public int MinimumLogicalFontSize { get; set; }
        public bool AllowContentAccess { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
    }

    public class WebChromeClient : Java.Lang.Object { }

    /// <summary>Keeps its settings; loads nothing, so there is no history.</summary>
    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public int ContentHeight { get; }

        /// <summary>
        /// The client is not kept, so its page-started, page-finished and error callbacks never
        /// run.
        /// </summary>
        public void SetWebViewClient(WebViewClient client) { }
        public void SetWebChromeClient(WebChromeClient client) { }
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) { }
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) { }
        public void LoadData(string data, string mimeType, string encoding) { }
        /// <summary>
        /// The script is not run and the callback is never called, while Android calls it back with
        /// the script's result.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) { }
        public bool CanGoBack() => false;
        public bool CanGoForward() => false;
    }

    /// <summary>The cookie store is reached through JNI, which finds none here: Instance is null.</summary>
    public abstract class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance => null;

        public abstract void SetAcceptCookie(bool accept);
        public abstract void SetCookie(string url, string value);
        public abstract string GetCookie(string url);
        public abstract void RemoveAllCookies(IValueCallback callback);
    }
}
