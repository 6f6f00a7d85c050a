/*
 * Code-behind page whose constructor only loads its XAML markup; the base class takes its view
 * model type.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class ResumeMembershipConfirmationPage : TalvabexContentPage<ResumeMembershipConfirmationViewModel>
{
	public ResumeMembershipConfirmationPage()
	{
		InitializeComponent();
	}
}
