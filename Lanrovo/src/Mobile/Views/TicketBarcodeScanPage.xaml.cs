/*
 * Shows a set of tickets in a carousel with left and right tap areas for stepping between them. A
 * tap changes the view model's ScrollToIndex; the view model's PropertyChanged for ScrollToIndex
 * or AllowScrolling then updates which arrows are visible, and ResetSource rebinds the carousel
 * and jumps to ScrollToIndex. Each resize rebuilds a notched clip. Handlers attached in the
 * constructor and in OnViewModelSet are detached only in Stop.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using System.ComponentModel;

namespace Lanrovo.Mobile.Views;

public partial class TicketBarcodeScanPage : TalvabexContentPage<TicketBarcodeScanViewModel>
{
    public TicketBarcodeScanPage(IDeviceBrightnessService deviceBrightnessService) : base(deviceBrightnessService)
    {
        InitializeComponent();
        this.carouselTickets.SizeChanged += CarouselTickets_SizeChanged;
    }

    private void CarouselTickets_SizeChanged(object? sender, EventArgs e)
    {
        // The clip path is computed from the carousel's current width and height, so the clip
        // follows every resize.
        var notchedPath = TalvabexGeometryHelper.CreateNotchedPath(carouselTickets.Width, carouselTickets.Height);
        carouselTickets.Clip = null;
        carouselTickets.Clip = notchedPath;
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ViewModel.ResetSource):
                if (ViewModel.ResetSource)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Clearing ItemsSource before assigning the Tickets collection makes the
                        // carousel rebind even when the collection reference is unchanged.
                        carouselTickets.ItemsSource = null;
                        carouselTickets.ItemsSource = ViewModel.Tickets;
                        // After the rebind, the carousel is moved to the view model's saved index.
                        carouselTickets.Position = ViewModel.ScrollToIndex;
                    });
                }
                break;
            case nameof(ViewModel.IsBusy):
                // On iOS only, once loading finishes, the carousel height is set to the larger of
                // two values. Example: height 500 plus padding 40 gives 540; a screen height of
                // 800 gives 800 − 125 = 675. Since 540 < 675, HeightRequest becomes 675.
                if (!ViewModel.IsBusy && DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    var qrCodepadding = SizingHelper.QRCodeScanPadding(carouselTickets.Height);
                    var originalCarouselHeight = carouselTickets.Height + qrCodepadding;
                    var availableHeight = App.Current.ScreenHeight - 125;
                    if (originalCarouselHeight > availableHeight)
                    {
                        carouselTickets.HeightRequest = originalCarouselHeight;
                    }
                    else
                    {
                        carouselTickets.HeightRequest = availableHeight;
                    }
                }
                break;
            case nameof(ViewModel.ScrollToIndex):
            // A change to either property refreshes the arrow visibility.
            case nameof(ViewModel.AllowScrolling):
                ToggleNavVisibility();
                break;
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ToggleNavVisibility();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Brightness is restored only when ClosedByUser is false. The null check covers a page
        // that disappears before a view model is set.
        if (ViewModel != null && !ViewModel.ClosedByUser)
        {
            DeviceBrightnessService?.RestoreBrightness();
        }
    }

    public override void Stop()
    {
        base.Stop();
        // Removes the subscriptions made in OnViewModelSet and in the constructor.
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        carouselTickets.SizeChanged -= CarouselTickets_SizeChanged;
    }

    private void RightTapGestureRecognizer_Tapped(object? sender, EventArgs e)
    {
        try
        {
            // Taps on a hidden arrow are ignored.
            if (rightNav.IsVisible)
            {
                if (ViewModel.ScrollToIndex <= ViewModel.Tickets.Count - 1)
                {
                    ViewModel.ScrollToIndex++;
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged here rather than thrown out of the gesture handler.
            MobileApp.Instance.LogException(ex);
        }
    }

    private void LeftTapGestureRecognizer_Tapped(object? sender, EventArgs e)
    {
        try
        {
            if (leftNav.IsVisible)
            {
                // Stops at zero, so the index never becomes negative.
                if (ViewModel.ScrollToIndex > 0)
                {
                    ViewModel.ScrollToIndex--;
                }
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private void ToggleNavVisibility()
    {
        try
        {
            // With zero or one ticket, both arrows stay hidden.
            if (ViewModel.Tickets.Count <= 1)
            {
                rightNav.IsVisible = false;
                leftNav.IsVisible = false;
            }
            else
            {
                // Visibility follows the carousel's Position. Example: with 3 tickets, Position 2
                // hides the right arrow and shows the left one.
                rightNav.IsVisible = carouselTickets.Position == ViewModel.Tickets.Count - 1 ? false : true;
                leftNav.IsVisible = carouselTickets.Position == 0 ? false : true;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}
