/*
 * Shows a featured item as a card whose width is computed once from the screen width; each new
 * view model binding refreshes its liked status and sets the image, falling back to a theme
 * placeholder.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Core.Extensions;

namespace Lanrovo.Mobile.Views;

public partial class TestFeatureScrollerItemView : TalvabexContentView<FeaturedScrollerItemViewModel>
{
    FeaturedScrollerItemViewModel _featuredItemViewModel;
    
    static double peekValue = DeviceInfo.Platform == DevicePlatform.Android ? 25 : 30;
    /// <summary>
    /// Static, so computed once from the screen width; on a 400-wide Android screen this gives 400
    /// - 40 - 25 = 335.
    /// </summary>
    static double cardWidth = App.Current.ScreenWidth - (App.Current.ScreenWidth * 0.1) - peekValue; // 0.9
    public TestFeatureScrollerItemView()
    {
        InitializeComponent();
        
        // The theme is read once here, so these placeholders do not follow a later theme change.
        FeaturedItemImage.LoadingPlaceholder = App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
        FeaturedItemImage.ErrorPlaceholder = App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;

        SetWidths();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();  

        // Any other binding context is ignored, and the view model held from before stays in
        // place.
        if (BindingContext is not FeaturedScrollerItemViewModel)
            return;

        _featuredItemViewModel = BindingContext as FeaturedScrollerItemViewModel;
        
        _featuredItemViewModel?.GetLikedStatus();

        FeaturedItemImage.Source = !string.IsNullOrWhiteSpace(_featuredItemViewModel.FeaturedItemImageUrl)
            ? _featuredItemViewModel.FeaturedItemImageUrl 
            : App.Current.RequestedTheme == AppTheme.Light
                ? App.Current.NamedResources.movieStillPlaceholder_1
                : App.Current.NamedResources.movieStillPlaceholder_2;
    }
    
    private void SetWidths()
    {
        BorderLayout.WidthRequest = cardWidth;
        // Written as 9.0 so the ratio is computed in floating point; 16 / 9 would be the integer
        // 1.
        FeaturedItemImage.ResizeKeepingAspectRatio(cardWidth, 16 / 9.0);
    }
}
