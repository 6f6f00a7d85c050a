/*
 * Shows loyalty rewards and reruns the view model's data command on appearing, but only when the
 * model reports a pending update.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Sharpnado.Tabs;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyRewardsPage : TalvabexContentPage<LoyaltyRewardsViewModel>
{
	public LoyaltyRewardsPage()
	{
		InitializeComponent();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Skips reloading when no view model is attached or nothing has changed.
        if (ViewModel != null && ViewModel.HasPendingUpdate)
        {
            ViewModel.GetDataCommand.Execute(null);
        }

    }   

}
