/*
 * Code-behind for a MAUI page whose generic base page is typed with
 * MFADisabledConfirmationViewModel.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MFADisabledConfirmationPage : TalvabexContentPage<MFADisabledConfirmationViewModel>
{
	public MFADisabledConfirmationPage()
	{
		// Builds the controls from the compiled XAML; they don't exist until this runs.
		InitializeComponent();
	}
}
