/*
 * Lays out one featured-reward card: the constructor sizes its image to the screen width minus a
 * peek margin, and each binding-context change applies theme placeholders and locked or
 * out-of-quantity styling. The width lives in static fields, so it is computed once and shared by
 * every card.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;
public partial class FeaturedRewardsScrollerItemTemplate : ContentView
{
    // we ensure the size doesnt overlap between width changes
    private static double? imageRequestedWidth;
    /// <summary>
    /// Set by the first card built, so later cards reuse the stored width and ignore any later
    /// change in screen width.
    /// </summary>
    private static bool imagePeekSet;
    private const double peekValue = 50;
    private LoyaltyCustomerRewardMiniViewModel ViewModel;

    public FeaturedRewardsScrollerItemTemplate()
    {
        InitializeComponent();

        ResizeImageToIncludePeak();
    }

    private void ResizeImageToIncludePeak()
    {
        if (!imagePeekSet)
        {
            // For example, a 390-wide screen gives 340, and the image height then follows a 16:9
            // ratio.
            imageRequestedWidth = App.Current.ScreenWidth - peekValue;
            imagePeekSet = true;
        }

        if (imageRequestedWidth.HasValue)
        {
            RewardImage.ResizeKeepingAspectRatio(imageRequestedWidth.Value, 16d / 9);
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is LoyaltyCustomerRewardMiniViewModel vm)
        {
            ViewModel = vm;
            RewardImage.ErrorPlaceholder = App.Current.SelectedTheme == AppTheme.Light ? "placeholder_lg_1.png" : "placeholder_lg_2.png";
            RewardImage.LoadingPlaceholder = App.Current.SelectedTheme == AppTheme.Light ? "placeholder_lg_1.png" : "placeholder_lg_2.png";

            // Out of quantity wins: the lock image stays hidden even when ShowLocked is true, and
            // the status frame shows instead.
            if (vm.ShowOutOfQuantity)
            {
                LockedOutImage.IsVisible = false;

                StatusLabel.LabelStyle = ThemeLabelStyle.RewardStatusPrimary;
                StatusFrame.IsVisible = true;
            }
            else
            {
                LockedOutImage.IsVisible = vm.ShowLocked;
                StatusFrame.IsVisible = false;
            }

            // Both branches set opacity, so a view rebound to another item doesn't keep an earlier
            // dimming.
            if (vm.ShowLocked || vm.ShowOutOfQuantity)
            {
                RewardImage.Opacity = 0.55;
            }
            else
            {
                RewardImage.Opacity = 1;
            }
        }
    }
}
