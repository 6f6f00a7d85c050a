/*
 * Declares the startup screen, typed by its base to StartupViewModel.
 */
namespace Lanrovo.Mobile.Views;

public partial class StartupPage : TalvabexContentPage<global::Lanrovo.Mobile.ViewModels.StartupViewModel>
{
	public StartupPage()
	{
		// Loads the controls declared in the paired XAML.
		InitializeComponent();
	}
}
