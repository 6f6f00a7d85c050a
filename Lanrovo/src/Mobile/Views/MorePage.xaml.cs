/*
 * Code-behind for a compiled XAML page whose generic base class is parameterized with
 * MoreViewModel; the constructor only loads the markup.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Models;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MorePage : TalvabexContentPage<MoreViewModel>
{
	public MorePage()
	{
		InitializeComponent();
	}
}
