/*
 * Builds the personal information page from its markup and binds it to the supplied view model.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class PersonalInformationPage : TalvabexContentPage<PersonalInformationViewModel>
{
	public PersonalInformationPage(PersonalInformationViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
