/*
 * A WebView subclass that adds no members or behavior of its own.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexInlineWebView : WebView
{
    public TalvabexInlineWebView() : base()
    {
    }
}
