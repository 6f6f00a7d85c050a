/*
 * Page typed to MFAEnrollmentViewModel through its generic base class.
 */
namespace Lanrovo.Mobile.Views
{
	public partial class MFAEnrollmentPage: TalvabexContentPage<Lanrovo.Mobile.ViewModels.MFAEnrollmentViewModel>
	{
		public MFAEnrollmentPage()
		{
			// Builds the controls declared in the matching XAML file.
			InitializeComponent();
		}
	}
}
