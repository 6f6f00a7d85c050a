using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using System;

namespace Lanrovo.Mobile.Views;

public partial class FeaturedScrollerView : TalvabexContentView<FeaturedScrollerViewModel>
{
    /// <summary>
    /// Read on every access, so the extra height follows the watch list setting at the moment the
    /// height is set.
    /// </summary>
    private double Offset => MobileApp.Instance.Settings.WatchListActive ? 100 : 70;

    public FeaturedScrollerView()
    {
        InitializeComponent();
        // Runs once at construction, so a later width or watch list change does not resize the
        // carousel.
        SetCarouselHeight();
    }

    // Set height of carousel based on the width of the screen, so everything is proportional.
    // Calculated from 16:9 aspect ratio of the poster images.
    // Plus, add an offset of 70 to accomodate all children of the carousel
    // and to make the posters bigger so that they match the design.
    // If the WatchList feature is active, add an offset of 100.
    private void SetCarouselHeight()
    {
        try
        {
            var screenWidth = App.Current.ScreenWidth;
            var divisor = 1.7777777777777777;
            // Example: a width of 360 gives 360 / 1.777... = 202.5, plus 70 makes 272.5.
            var result = (screenWidth / divisor) + Offset;
            FeaturedCarousel.HeightRequest = result;
        }
        catch (Exception ex)
        {
            // Failures are only logged; the carousel keeps its default height.
            MobileApp.Instance?.LogException(ex);
        }
    }
}
