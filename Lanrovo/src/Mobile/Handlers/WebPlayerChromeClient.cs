using Android.Webkit;
using Microsoft.Maui.Handlers;

namespace Lanrovo.Mobile.Handlers
{
    /// <summary>
    /// The chrome client of web views that play video, for the handler whose web view it serves.
    /// </summary>
    public class WebPlayerChromeClient : WebChromeClient
    {
        readonly IWebViewHandler _handler;

        public WebPlayerChromeClient(IWebViewHandler handler)
        {
            _handler = handler;
        }
    }
}
