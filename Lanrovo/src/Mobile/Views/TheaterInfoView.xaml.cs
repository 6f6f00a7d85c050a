/*
 * Shows a theater's details: an image carousel sized from the screen width, a collapsible expanded
 * section, and a street map with a single pin at the theater's coordinates. The map is built once
 * in the constructor, and RedrawMap re-centers it and puts it back into MapStack whenever the view
 * model is set while expanded or the user expands the section. Pin info-window handlers are
 * detached before pins are cleared and again on Stop. Tapping a pin's info window opens the
 * device's map app at the theater. Exceptions in these paths are logged, not thrown.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using System;
using System.Linq;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{

    public partial class TheaterInfoView : TalvabexContentView<TheaterInfoViewModel>
    {
        private Microsoft.Maui.Controls.Maps.Map _theatersMap;

        public TheaterInfoView()
        {
            InitializeComponent();

            var width = App.Current.ScreenWidth;
            var designWidth = 360.0;
            var designHeight = 640.0;
            // Dividing by the 640/360 ratio scales width by 0.5625, so a 360-wide screen gives a
            // 202.5-high carousel.
            var expectedHeight = width / (designHeight / designWidth);
            theaterImagesCarousel.HeightRequest = expectedHeight;
            // Starts collapsed, so OnViewModelSet skips the map until the section is shown.
            ExpandedInfoStack.IsVisible = false;

            _theatersMap = new Microsoft.Maui.Controls.Maps.Map()
            {
                MapType = Microsoft.Maui.Maps.MapType.Street,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 210,
                IsZoomEnabled = false,
                IsScrollEnabled = false,
            };
        }

        public override void Stop()
        {
            base.Stop();
            UnsubscribePinInfoWindowHandlers();
        }

        protected override void OnViewModelSet()
        {
            try
            {
                base.OnViewModelSet();

                // One indicator slot per image, so none are hidden.
                indicatorView.MaximumVisible = ViewModel.TheaterImages.Count();

                if (ExpandedInfoStack.IsVisible)
                {
                    ViewModel.IsExpanded = true;
                    // Expanded state is pushed to the view model before drawing, at a half-mile
                    // radius.
                    RedrawMap(distanceInMiles: 0.5);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        public override void ApplyTheme(AppTheme theme)
        {
            base.ApplyTheme(theme);

            // Raising IsFavorite again makes bindings re-read it after the theme switch.
            ViewModel?.RaisePropertyChanged(nameof(ViewModel.IsFavorite));
        }

        private void RedrawMap(Location location = default(Location), double distanceInMiles = 50.0)
        {
            try
            {
                // The map is detached first and re-added once its pin and region are set.
                MapStack.Children.Clear();

                // A null location falls back to the theater's own coordinates.
                if (location == null)
                {
                    location = new Location((double)ViewModel.Theater.Latitude, (double)ViewModel.Theater.Longitude);
                }

                // Callers here pass 0.5 miles; the 50-mile default applies only when no distance
                // is given.
                var span = MapSpan.FromCenterAndRadius(location, Distance.FromMiles(distanceInMiles));

                // Handlers come off before the pins are cleared, so removed pins keep no reference
                // to this view.
                UnsubscribePinInfoWindowHandlers();
                _theatersMap.Pins?.Clear();

                var pin = new Pin()
                {
                    Type = PinType.Place,
                    Location = location,
                    Label = ViewModel.TheaterName,
                    Address = ViewModel.FullAddress,
                };

                pin.InfoWindowClicked += TheaterPinInfoWindowClicked;

                _theatersMap.Pins.Add(pin);

                _theatersMap.MoveToRegion(span);

                if (MapStack.Children.Count <= 0)
                {
                    MapStack.Children.Add(_theatersMap);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void UnsubscribePinInfoWindowHandlers()
        {
            foreach (var pin in _theatersMap.Pins)
            {
                pin.InfoWindowClicked -= TheaterPinInfoWindowClicked;
            }
        }

        /// <summary>
        /// An async void handler cannot be awaited, so its failures are caught and logged here.
        /// </summary>
        private async void TheaterPinInfoWindowClicked(object sender, EventArgs args)
        {
            try
            {
                var location = new Location((double)ViewModel.Theater.Latitude, (double)ViewModel.Theater.Longitude);
                await Microsoft.Maui.ApplicationModel.Map.Default.OpenAsync(location);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void OnExpandToggle(object sender, EventArgs args)
        {
            try
            {
                // Tapping before the view model or named elements exist does nothing.
                if (ViewModel == null || ExpandedInfoStack == null || ExpandedInfoImage == null)
                {
                    return;
                }

                ViewModel.ToggleExpandedViewCommand?.Execute(null);

                // Only expanding redraws the map; collapsing leaves it as it was.
                if (ViewModel.IsExpanded)
                {
                    RedrawMap(distanceInMiles: 0.5);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }
    }
}
