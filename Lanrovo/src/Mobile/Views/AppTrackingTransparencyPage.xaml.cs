/*
 * Page typed by its tracking-transparency view model, building its XAML-declared controls on
 * construction.
 */
namespace Lanrovo.Mobile.Views
{
    public partial class AppTrackingTransparencyPage : TalvabexContentPage<ViewModels.AppTrackingTransparencyViewModel>
	{
		public AppTrackingTransparencyPage()
		{
			InitializeComponent();
		}
	}
}
