/*
 * Shows one theater amenity: once bound to a TheaterAmenityViewModel it loads the amenity's large
 * photo, and a tap opens a popup bound to the same amenity, but only when no other popup is open.
 */
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Maui;
using Microsoft.Maui.Controls;
using Mopups.Services;
using System;

namespace Lanrovo.Mobile.Views;

public partial class TheaterAmenityItemTemplate : ContentView
{
    public TheaterAmenityItemTemplate()
    {
        InitializeComponent();
        this.BindingContextChanged += View_BindingContextChanged;
    }

    private void View_BindingContextChanged(object sender, EventArgs e)
    {
        if (this.BindingContext is TheaterAmenityViewModel amenity)
        {
            // A blank URL leaves the image's current source unchanged.
            if (!string.IsNullOrWhiteSpace(amenity.LargePhotoUrl)) this.AmenityImage.Source = amenity.LargePhotoUrl;
        }
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        if (this.BindingContext is TheaterAmenityViewModel amenity)
        {
            var amenitiesPopupPage = new TheaterAmenitiesPopupPage
            {
                BindingContext = amenity
            };

            // The empty-stack check keeps repeated taps from stacking duplicate popups.
            if (MopupService.Instance.PopupStack.Count == 0) await MopupService.Instance.PushAsync(amenitiesPopupPage);
        }
    }
}
