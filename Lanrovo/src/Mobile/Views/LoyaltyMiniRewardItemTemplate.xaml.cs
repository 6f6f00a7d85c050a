/*
 * Sizes, styles and wires up one reward tile each time its binding context changes, reading screen
 * width from App.Current and the primary, locked, signed-in and quantity flags from the mini
 * reward view model. Taps are forwarded to a command on the parent's view model.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyMiniRewardItemTemplate : ContentView
{
	private const double ImageRatio = 1.7777777777777777;

	public LoyaltyMiniRewardItemTemplate()
	{
		InitializeComponent();
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();

		var placeholder = App.Current.NamedResources.rewardStillPlaceholder_1;
		var mediumPlaceholder = App.Current.NamedResources.rewardStillPlaceholder_1;

		if (BindingContext is LoyaltyCustomerRewardMiniViewModel viewModel)
		{
			FeaturedRewardImage.ErrorPlaceholder = viewModel.IsPrimary ? placeholder : mediumPlaceholder;
			FeaturedRewardImage.LoadingPlaceholder = viewModel.IsPrimary ? placeholder : mediumPlaceholder;

            // Clearing first keeps a single tap recognizer even when the binding context changes
            // more than once.
            MainGridLayout.GestureRecognizers.Clear();

			var onGallerySelect = new TapGestureRecognizer();
			onGallerySelect.Tapped += Reward_Tapped;
			MainGridLayout.GestureRecognizers.Add(onGallerySelect);
	
			if (viewModel.RewardImageUrl == null)
			{
				FeaturedRewardImage.Source = viewModel.IsPrimary ? placeholder : mediumPlaceholder;
			}

			// For example, with ScreenWidth 400 a primary tile is 360 wide and a secondary tile
			// 170.
			var width = viewModel.IsPrimary ? App.Current.ScreenWidth - 40 : (App.Current.ScreenWidth / 2) - 30;

			FeaturedRewardImage.ResizeKeepingAspectRatio(width, ImageRatio);
			FeaturedRewardImage.DownsampleWidth = width;

			// For the 360-wide primary tile this gives 298.8, then 258.8 when signed out.
			double height = viewModel.IsPrimary ? width * .83 : width * 1.159;

			if (!viewModel.IsSignedIn)
				height = height - 40;

			MainStack.WidthRequest = width;
			MainStack.HeightRequest = height;

			RewardDisplayLine1.LabelStyle = viewModel.IsPrimary ? ThemeLabelStyle.BodySmallMedium : ThemeLabelStyle.BodyLargeMedium;
			
			// An out-of-quantity reward shows the dark overlay and hides the lock icon; otherwise
			// the overlay is hidden and the lock icon follows IsLocked.
			if (viewModel.ShowOutOfQuantity)
			{
				LockedOutImage.IsVisible = false;
				StatusLabel.LabelStyle = viewModel.IsPrimary ? ThemeLabelStyle.LabelDarkSmallMedium : ThemeLabelStyle.LabelDarkLargeMedium;
				//this is the black/transparent overlay
				StatusFrame.IsVisible = true;
				StatusFrame.BackgroundColor = Microsoft.Maui.Graphics.Color.FromHsla(0, 0, 0, 0.55);
			}
			else
			{
				StatusFrame.IsVisible = false;
				LockedOutImage.IsVisible = viewModel.IsLocked;
				LockedOutImage.Opacity = .25;
			}

			// Both branches set opacity, so a rebound tile does not keep an earlier dimmed state.
			if (viewModel.IsLocked || viewModel.ShowOutOfQuantity)
				FeaturedRewardImage.Opacity = 0.55;
			else
				FeaturedRewardImage.Opacity = 1;
		}
		// This runs even when the binding context is not a mini reward view model.
		ForceLayout();
	}

	private void Reward_Tapped(object sender, System.EventArgs e)
	{
		// The direct parent's binding context is tried first as a template view model, then as a
		// category rewards view model; if neither matches, the tap does nothing.
		if (this.Parent.BindingContext is LoyaltyRewardTemplateViewModel parent && BindingContext is LoyaltyCustomerRewardMiniViewModel vm)
		{
			if(parent.RewardSelectedCommand != null)
				parent.RewardSelectedCommand.Execute(vm);
			return;
		}

		else if (this.Parent.BindingContext is LoyaltyCategoryRewardsViewModel parentParent && BindingContext is LoyaltyCustomerRewardMiniViewModel vm2)
			parentParent.RewardSelected?.Execute(vm2);
	}
}
