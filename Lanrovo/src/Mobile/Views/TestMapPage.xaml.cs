/*
 * Shows a fixed street map centred on the view model's latitude and longitude whenever the view
 * model reports IsMapsLayoutVisible as true. Once the view model is set, the page listens for that
 * property to change. Each redraw replaces the previous map in MapsLayout with a new one holding
 * one pin. Drawing errors are logged, not thrown.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using System.ComponentModel;

namespace Lanrovo.Mobile.Views;

public partial class TestMapPage : TalvabexContentPage<TestMapViewModel>
{
    /// <summary>
    /// Stays null until OnViewModelSet receives a non-null ViewModel, so property changes before
    /// then draw nothing.
    /// </summary>
    private TestMapViewModel? _testMapViewModel;
    /// <summary>
    /// Kept so the next redraw can remove the old map; without it, maps would pile up in
    /// MapsLayout.
    /// </summary>
    private Microsoft.Maui.Controls.Maps.Map? _map;

    public TestMapPage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        if (ViewModel is not null)
        {
            _testMapViewModel = ViewModel;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }
        base.OnViewModelSet();
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(TestMapViewModel.IsMapsLayoutVisible))
        {
            ToggleMapLayoutVisibility();
        }
    }

    private void ToggleMapLayoutVisibility()
    {
        // Setting the property to false draws nothing and leaves any existing map on screen.
        if (_testMapViewModel is not null && _testMapViewModel.IsMapsLayoutVisible)
        {
            var location = new Location(_testMapViewModel.Latitude, _testMapViewModel.Longitude);
            DrawMap(location);
        }
    }

    private void DrawMap(Location location = null!, double distanceInMiles = 50)
    {
        try
        {
            if (_map is not null)
            {
                MapsLayout.Children.Remove(_map);
            }

            _map = new()
            {
                MapType = MapType.Street,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 210,
                WidthRequest = 320,
                IsZoomEnabled = false,
                IsScrollEnabled = false,
            };

            // With the default of 50 miles as the radius, the visible region is about 100 miles
            // across.
            var mapSpan = MapSpan.FromCenterAndRadius(location, Distance.FromMiles(distanceInMiles));
            var pin = new Pin
            {
                Type = PinType.Place,
                Location = location,
                Label = "Lanrovo HQ",
                Address = "100 Sample Street, Springfield, ST 00000",
            };

            _map.Pins.Add(pin);
            _map.MoveToRegion(mapSpan);

            MapsLayout.Children.Add(_map);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}
