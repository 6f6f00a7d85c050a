using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;


namespace Lanrovo.Mobile.Views;

/// <summary>
/// Visual component that renders a paused membership from '<see cref="MovieRewardsPausedViewModel"/>'.
/// 
/// Shows the next billing date and lets the member resume through '<see cref="SubscriptionsMainViewModel.ResumeMembershipCommand"/>'.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MovieRewardsPausedItemTemplate
{
	public MovieRewardsPausedItemTemplate()
	{
		// Loads the compiled XAML, whose bindings expect a MovieRewardsPausedViewModel as
		// BindingContext and pass it as the resume command's parameter.
		InitializeComponent();
	}
}
