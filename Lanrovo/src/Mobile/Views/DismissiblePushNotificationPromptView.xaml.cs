using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class DismissiblePushNotificationPromptView : TalvabexContentView<DismissiblePushNotificationPromptViewModel>
{
	/// <summary>
	/// Visibility and all text come from bindings to the view model.
	/// </summary>
	public DismissiblePushNotificationPromptView()
	{
		InitializeComponent();
	}
}
