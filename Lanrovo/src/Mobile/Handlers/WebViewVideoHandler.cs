using Android.OS;
using Android.Webkit;
using Microsoft.Maui.Handlers;

namespace Lanrovo.Mobile.Handlers
{
    public class WebViewVideoHandler
    {
        [System.Runtime.Versioning.SupportedOSPlatform("android26.0")]
        public static void EnableVideoFeatures()
        {
            // Replaces the WebChromeClient mapping for every WebView, so it should run once at
            // startup, before any WebView is created.
            WebViewHandler.Mapper.ModifyMapping("WebChromeClient", (handler, view, args) =>
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
#if ANDROID
                    handler.PlatformView.SetWebChromeClient(new WebPlayerChromeClient(handler));
#endif
                }
            });
        }
    }
}
