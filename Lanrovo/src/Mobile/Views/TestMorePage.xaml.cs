/*
 * Builds the page's XAML layout and binds it to the view model passed into the constructor.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestMorePage : TalvabexContentPage<TestMoreViewModel>
{
	public TestMorePage(TestMoreViewModel vm)
	{
		InitializeComponent();
        // Set after InitializeComponent, so the loaded layout's bindings resolve against this view
        // model.
        BindingContext = vm;
    }

    private void OldMainButton_Clicked(object sender, EventArgs e)
    {

    }
}
