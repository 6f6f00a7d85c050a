/*
 * Builds the view from its XAML and cancels every web navigation its handler receives.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFASelectMethodView : TalvabexContentView
{
	public MFASelectMethodView()
	{
		InitializeComponent();
	}

    void HtmlLabel_OnNavigating(object sender, WebNavigatingEventArgs e)
    {
        e.Cancel = true;
    }
}
