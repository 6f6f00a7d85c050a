#if IOS
using Microsoft.Maui.Platform;
using UIKit;
#endif
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
	public partial class SavedPaymentsPage : TalvabexContentPage<SavedPaymentsViewModel>
	{
		public SavedPaymentsPage()
		{
			InitializeComponent();
		}
	}
}
