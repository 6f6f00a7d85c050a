/*
 * Builds the page's XAML-defined controls, then assigns the view model passed to its constructor.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestConvertersPage : TalvabexContentPage<TestConvertersViewModel>
{
	public TestConvertersPage(TestConvertersViewModel vm)
	{
		InitializeComponent();
        ViewModel = vm;
	}
}
