/*
 * Code-behind for a content view whose tap handler runs the bound dashboard view model's rewards
 * command.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using System;


namespace Lanrovo.Mobile.Views;

public partial class YourCouponRewardsSectionTemplate : ContentView
{
	public YourCouponRewardsSectionTemplate()
	{
		InitializeComponent();
	}

    void ViewAllRewardsTapped(System.Object sender, System.EventArgs e)
    {
        // With any other binding context, including null, the tap does nothing.
        if (BindingContext is AccountDashboardViewModel viewModel)
        {
            viewModel.RewardsSelectedCommand.Execute(null);
        }
    }
}
