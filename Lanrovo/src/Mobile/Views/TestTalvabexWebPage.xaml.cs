/*
 * Web view page bound to its own view model, with its behaviour left to the base page.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

public partial class TestTalvabexWebPage : TalvabexWebViewPage<TestTalvabexWebViewModel>
{
    public TestTalvabexWebPage()
    {
    }

    protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
        // Only forwards to the base handler, which keeps its navigation handling.
        base.OnWebViewNavigating(sender, e);
    }
}
