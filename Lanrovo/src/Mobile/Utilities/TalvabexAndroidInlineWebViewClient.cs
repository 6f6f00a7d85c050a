/*
 * Sets an inline web view's HeightRequest to the page's content height once Android reports
 * loading finished, holding the view only weakly.
 */
using System.Threading.Tasks;
using Android.Webkit;
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Utilities
{
	public class TalvabexAndroidInlineWebViewClient : WebViewClient
	{
		System.WeakReference<TalvabexInlineWebView> _customwebView;

		public TalvabexAndroidInlineWebViewClient(TalvabexInlineWebView _customwebView)
		{
			this._customwebView = new System.WeakReference<TalvabexInlineWebView>(_customwebView);
		}

		public override async void OnPageFinished(Android.Webkit.WebView view, string url)
		{
			if (_customwebView != null && view != null && _customwebView.TryGetTarget(out TalvabexInlineWebView handler))
			{
				// Waits 100 ms before reading ContentHeight, so the height copied is the one
				// reported after that pause.
				await Task.Delay(100);

				handler.HeightRequest = view.ContentHeight;
			}
		}
	}
}
