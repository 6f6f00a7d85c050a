/*
 * Page typed by its generic base to TestUIServiceViewModel; construction only loads the
 * XAML-defined layout.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

public partial class TestUIServicePage : TalvabexContentPage<TestUIServiceViewModel>
{
	public TestUIServicePage()
	{
		InitializeComponent();
	}
}
