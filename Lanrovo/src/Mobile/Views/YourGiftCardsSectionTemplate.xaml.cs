/*
 * Reusable view section that forwards a tap to the account dashboard's gift card management
 * command.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

public partial class YourGiftCardsSectionTemplate : ContentView
{
	public YourGiftCardsSectionTemplate()
	{
		InitializeComponent();
	}

	private void ManageGiftCardsTapped(object sender, EventArgs e)
	{
		// Taps are ignored unless the binding context is that dashboard view model.
		if (this.BindingContext is AccountDashboardViewModel vm)
		{
			vm.ManageGiftCardsCommand.Execute(null);
		}
	}
}
