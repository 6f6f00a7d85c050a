/*
 * XAML page code-behind typed to MFAConfirmationViewModel through TalvabexContentPage.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFAConfirmationPage : TalvabexContentPage<MFAConfirmationViewModel>
{
	public MFAConfirmationPage()
	{
		// Builds the controls declared in the paired XAML markup.
		InitializeComponent();
	}
}
