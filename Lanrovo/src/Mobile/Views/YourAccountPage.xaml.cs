/*
 * Builds the page's XAML-defined layout, then binds it to the view model passed to its
 * constructor.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class YourAccountPage : TalvabexContentPage<YourAccountViewModel>
{
	public YourAccountPage(YourAccountViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
