/*
 * Whenever the binding context changes to a reward view model, the image view is set up: it picks
 * theme placeholders, sizes the image to the screen width, and then shows either an
 * out-of-quantity status overlay or a lock icon. The image is dimmed in both of those cases.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Handlers;

namespace Lanrovo.Mobile.Views;
#region ListingView
public partial class LoyaltyRewardRedeemImageView : TalvabexContentView
{
	public LoyaltyRewardRedeemImageView()
	{
		InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // The cast gives null for any other context type, and the setup is then skipped.
        vm = BindingContext as LoyaltyCustomerRewardBaseViewModel;
        if(vm != null)
        {
            // The Light theme gets the first placeholder, and every other theme gets the second.
            var sp = App.Current.SelectedTheme == AppTheme.Light ? App.Current.NamedResources.rewardStillPlaceholder_1 : 
                App.Current.NamedResources.rewardStillPlaceholder_2;
            RewardImage.ErrorPlaceholder = sp;
            RewardImage.LoadingPlaceholder = sp;
			// With no large landscape URL, the placeholder is shown as the image itself.
			if(vm.CustomerReward.ImageUrlLandscapeLarge == null)
				RewardImage.Source = sp;

			var widthPhone = App.Current.ScreenWidth;
			RewardImage.WidthRequest = widthPhone;
			// The height follows the width at a fixed ratio; for example, a width of 390 gives a
			// height of about 219.
			RewardImage.HeightRequest = widthPhone / 1.78;

			//////////// Locked out?
			if(vm.ShowOutOfQuantity)
			{
				LockedOutImage.IsVisible = false;
				StatusLabel.LabelStyle = ThemeLabelStyle.RewardStatusPrimary;
				StatusFrame.IsVisible = true;
				StatusFrame.BackgroundColor = Color.FromHsla(0, 0, 0, .55);
			}
			else
			{
				LockedOutImage.Source = App.Current.NamedResources.LockIcon;
				LockedOutImage.IsVisible = vm.IsLocked;
                StatusFrame.IsVisible = false;
			}

            // The image is dimmed to the overlay's opacity whether it is locked or out of
            // quantity.
            if(vm.IsLocked || vm.ShowOutOfQuantity)
            {
                RewardImage.Opacity = .55;
            }

        }
    }

	LoyaltyCustomerRewardBaseViewModel vm;
}
#endregion
