/*
 * Shows a welcome panel for tier rewards: supplied HTML is wrapped in a styled page for a web
 * view, the learn-more command opens a web page as a popup, and dismissing hides the panel. The
 * constructor sets HtmlContent before composing the page, because the markup reads that property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Shapes;
using Lanrovo.Mobile.Extensions;
using static Lanrovo.Mobile.ViewModels.BasicWebViewModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieRewardsTierWelcomeViewModel : TalvabexViewModel
{
    #region Properties
    public string DismissText { get { return "Dismiss"; } }
    
    [ObservableProperty]
    private string _CTA_Text;
    [ObservableProperty]
    private string _htmlContent;
    [ObservableProperty]
    private HtmlWebViewSource _htmlSource;
    [ObservableProperty]
    private bool _hidePanel;

    #endregion

    #region Constructor
    public MovieRewardsTierWelcomeViewModel(string htmlContent)
    {
        HtmlContent = htmlContent;
        CTA_Text = "Learn More about Movie Club Platinum";

        // The resource colour is taken as hex without alpha, so it can be used directly as the CSS
        // text colour.
        var cssColorValue = App.Current.NamedResources.mcp_LightBlack.GetHexValueNoAlpha();

        // The transparent background lets the panel behind show through, and the viewport tag
        // fixes the scale at 1.
        var htmlString = "<style>body{color:" + cssColorValue + "; font-family: 'Roboto', '-apple-system','HelveticaNeue', 'sans-serif';  background-color: transparent}</style>"
            + "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>"
            + "<body>"
            + HtmlContent
            + "</body>";

        HtmlSource = new HtmlWebViewSource
        {
            Html = htmlString,
        };
    }
    #endregion

    #region Command
    [RelayCommand]
    private async Task LearnMore()
    {
        var param = new Parameters()
        {
            WebUrl = MobileApp.Instance.Settings.McpMoreInfoURL
        };

        await Navigate<BasicWebViewModel, Parameters>(param, isPopup: true);
    }

    [RelayCommand]
    private void DismissPanel()
    {
        // The setting is cleared first; HidePanel then raises a change notification for the bound
        // view.
        Settings.ShownWelcomeToMCPPanel = false;
        HidePanel = true;
    }
    #endregion
}
