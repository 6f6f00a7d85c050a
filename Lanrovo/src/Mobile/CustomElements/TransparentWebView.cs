/*
 * WebView subclass with no members of its own, so it behaves as a plain WebView.
 */
using Microsoft.Maui.Controls;
namespace Lanrovo.Mobile.CustomElements;

public	class TransparentWebView : WebView
	{
	public TransparentWebView()
	{
	}
}
