/*
 * Code-behind for a page with a swipeable carousel and left/right arrow taps that move through its
 * items. It sets the base page's SetScreenMaxBrightness flag and clips MainGrid to a notched path
 * rebuilt whenever the carousel's size changes. View-model changes drive two updates:
 * ScrollToIndex refreshes arrow visibility, and IsBusy turning false enlarges the carousel. Stop
 * removes the handlers added in the constructor and in OnViewModelSet.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyScanPage
{
    private readonly object _qrCodeImageLock = new();
    
    public LoyaltyScanPage(IDeviceBrightnessService deviceBrightnessService) : base(deviceBrightnessService)
    {
        InitializeComponent();
        SetScreenMaxBrightness = true;
        
        carouselItems.SizeChanged += CarouselItems_SizeChanged;
    }

    private void CarouselItems_SizeChanged(object sender, EventArgs e)
    {
        var notchedPath = TalvabexGeometryHelper.CreateNotchedPath(carouselItems.Width, carouselItems.Height);
        MainGrid.Clip = null;
        MainGrid.Clip = notchedPath;
    }

    public override void Stop()
    {
        base.Stop();

        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        carouselItems.SizeChanged -= CarouselItems_SizeChanged;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
    }
    
    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // Subscribed here rather than in the constructor because ViewModel is only available once
        // set; Stop removes this handler.
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
    }
    
    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ViewModel.ScrollToIndex):
                ToggleNavVisibility();
                break;
            case nameof(ViewModel.IsBusy): 
                if (!ViewModel.IsBusy)
                {
                    var findAPadding = SizingHelper.QRCodeScanPadding(carouselItems.Height);
                    // The padding is added to the height measured at that moment, e.g. a height of
                    // 400 with padding p requests 400 + p.
                    carouselItems.HeightRequest = carouselItems.Height + findAPadding;
                }
                break;
        }
    }
    
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Recomputed on each appearance so the arrows match the current carousel position.
        ToggleNavVisibility();
    }
    
    private void RightTapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // Moving only while the arrow is visible keeps ScrollToIndex within the item range,
            // provided visibility was refreshed after the last move.
            if (rightNav.IsVisible)
            {
                ViewModel.ScrollToIndex++;
            }    
        }
        catch (Exception exception)
        {
            MobileApp.Instance.LogException(exception);
        }
        
    }
    
    private void LeftTapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (leftNav.IsVisible)
            {
                ViewModel.ScrollToIndex--;
            }    
        }
        catch (Exception exception)
        {
            MobileApp.Instance.LogException(exception);
        }
        
    }
    
    private void ToggleNavVisibility()
    {
        try
        {
            // With a single visible view there is nowhere to navigate, so both arrows are hidden.
            if (carouselItems.VisibleViews.Count == 1)
            {
                rightNav.IsVisible = false;
                leftNav.IsVisible = false;
            }
            else
            {
                var selectedIndex = carouselItems.Position;
                // With 3 items, position 2 hides the right arrow and shows the left; position 0
                // hides the left.
                rightNav.IsVisible = selectedIndex != ViewModel.Items.Count - 1;
                leftNav.IsVisible = selectedIndex != 0;
            }    
        }
        catch (Exception exception)
        {
            MobileApp.Instance.LogException(exception);
        }
        
    }
}
