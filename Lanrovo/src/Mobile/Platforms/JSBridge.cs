/*
 * Lets page script in the Android WebView call invokeAction, passing its string to the handler's
 * TalvabexWebView while that handler is still alive.
 */
using Android.Webkit;
using Lanrovo.Mobile.CustomElements;
using Java.Interop;
using Java.Lang;
using Microsoft.Maui.Handlers;

namespace Lanrovo.Mobile.Platforms;

public class JSBridge : Java.Lang.Object
{
    /// <summary>
    /// Held weakly, so the bridge alone does not keep the handler reachable; once it is collected,
    /// calls are ignored.
    /// </summary>
    readonly WeakReference<TalvabexAndroidWebViewHandler> talvabexAndroidWebViewHandler;

    internal JSBridge(TalvabexAndroidWebViewHandler handler)
    {
        talvabexAndroidWebViewHandler = new WeakReference<TalvabexAndroidWebViewHandler>(handler);
    }

    [JavascriptInterface]
    [Export("invokeAction")]
    public void InvokeAction(string data)
    {
        if (talvabexAndroidWebViewHandler != null && talvabexAndroidWebViewHandler.TryGetTarget(out var handler))
        {
            if (handler?.VirtualView is TalvabexWebView talvabexWebView)
            {
                talvabexWebView.InvokeAction(data);
            }
        }
    }
}
