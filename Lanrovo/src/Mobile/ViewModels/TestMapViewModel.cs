/*
 * Holds fixed sample map data for a test page. The constructor sets a coordinate pair, builds a
 * Location from it, turns map zoom and scrolling off, and fills in a label and address. One
 * command flips whether the maps layout is shown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices.Sensors;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestMapViewModel : TalvabexViewModel
{
    [ObservableProperty]
    double latitude;

    [ObservableProperty]
    double longitude;

    [ObservableProperty]
    bool isZoomEnabled;
    
    
    [ObservableProperty]
    bool isScrollEnabled;

    [ObservableProperty]
    string label;

    [ObservableProperty]
    string address;
    
    [ObservableProperty]
    private Location location;

    [ObservableProperty]
    private bool isMapsLayoutVisible;

    [RelayCommand]
    void ToggleMapsLayoutVisibility(string dataDir)
    {
        IsMapsLayoutVisible = !IsMapsLayoutVisible;
    }
    

    public TestMapViewModel()
    {
        Latitude = 32.909946441650390;
        Longitude = -96.872413635253910;
        // Location takes the coordinate values at this point, so later changes to Latitude or
        // Longitude do not move it.
        Location = new Location(Latitude, Longitude);
        IsZoomEnabled = false;
        IsScrollEnabled = false;
        Label = "Sample Cinema XD and IMAX";
        Address = "100 Example Rd, Springfield, TX 00000";
    }
}
