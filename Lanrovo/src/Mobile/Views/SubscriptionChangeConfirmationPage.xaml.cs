using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SubscriptionChangeConfirmationPage : TalvabexContentPage<SubscriptionChangeConfirmationViewModel>
{
	/// <summary>
	/// Parameterless so XAML and page routing can construct it; the view model comes via the
	/// TalvabexContentPage type argument.
	/// </summary>
	public SubscriptionChangeConfirmationPage()
	{
		// Must run first: it builds the compiled XAML tree and its bindings.
		InitializeComponent();
	}
}
