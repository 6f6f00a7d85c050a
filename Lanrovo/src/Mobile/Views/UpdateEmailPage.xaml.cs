/*
 * Builds the email update page and uses the view model passed to its constructor as the page's
 * binding context.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class UpdateEmailPage : TalvabexContentPage<UpdateEmailViewModel>
{
	public UpdateEmailPage(UpdateEmailViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
