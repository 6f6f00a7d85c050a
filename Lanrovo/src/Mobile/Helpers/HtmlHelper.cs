/*
 * Wraps an HTML fragment in a styled body that sets a theme-based text color, a font stack, a
 * transparent background and a non-zooming viewport, and returns it as an HtmlWebViewSource.
 */
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.Helpers
{
    public static class HtmlHelper
    {
        public static HtmlWebViewSource CreateHtmlSource(string htmlString, int fontSize = 16)
        {
            string html;
            // The light theme uses lightBlack and every other theme uses darkWhite; alpha is
            // omitted so CSS reads the color as #RRGGBB.
            var colorHex = App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.lightBlack.GetHexValueNoAlpha() : App.Current.NamedResources.darkWhite.GetHexValueNoAlpha();
            // The default size of 16 adds no font-size rule; any other value, such as 14, adds
            // "font-size:14px".
            if (fontSize == 16)
            {
                html = "<style>body{color:" + colorHex + "; font-family: 'Roboto', '-apple-system','HelveticaNeue', 'sans-serif';  background-color: transparent}</style><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><body>" + htmlString + "</body>";
            }
            else
            {
                var fontSizeString = $"{fontSize}px";
                html = "<style>body{color:" + colorHex + "; font-size:" + fontSizeString + ";font-family: 'Roboto', '-apple-system','HelveticaNeue', 'sans-serif';  background-color: transparent}</style><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><body>" + htmlString + "</body>";
            }
            
            var source = new HtmlWebViewSource()
            {
                Html = html
            };

            return source;
        }
    }

}
