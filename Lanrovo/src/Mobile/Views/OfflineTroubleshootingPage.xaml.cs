/*
 * Page whose generic base type pairs it with OfflineTroubleshootingViewModel.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile;

namespace Lanrovo.Mobile.Views;

public partial class OfflineTroubleshootingPage : TalvabexContentPage<OfflineTroubleshootingViewModel>
{
	public OfflineTroubleshootingPage()
	{
		// Builds the layout declared in this page's XAML markup.
		InitializeComponent();
	}
}
