/*
 * Shows one theater in a showtime listing and lets the user favorite it, open it in the device's
 * maps, or select it. The favorite flag is read from Account.Instance.Favorites when the view
 * model is built and again after each toggle. Selecting the theater sets
 * MobileApp.Instance.SelectedTheater, clears the navigation stack and switches to the Theaters
 * tab.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services.Teal;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ShowtimeTheaterInfoViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private BasicTheater _theater;

        [ObservableProperty]
        private bool _isFavorite;

        public string FormattedTheaterDistance
        {
            // Shows the raw Distance value with a " miles" suffix, for example 2.5 becomes "2.5
            // miles".
            get => $"{Theater.Distance} miles";
        }

        public ShowtimeTheaterInfoViewModel(BasicTheater theater)
        {
            Theater = theater;
            // Matches on Id, not on reference, so any favorite entry with the same Id counts.
            IsFavorite = Account.Instance.Favorites.Any(x => x.Id == Theater.Id);
        }

        [RelayCommand]
        private async Task ToggleFavorite()
        {
            try
            {
                await Account.Instance.ToggleFavoriteAsync(Theater);

                // Reads the flag back from the favorites list rather than flipping it locally, so
                // the view follows the account's actual state.
                IsFavorite = Account.Instance.Favorites.Any(x => x.Id == Theater.Id);
            }
            catch (Exception ex)
            {
                // Failures go to HandleException and IsFavorite keeps its earlier value.
                HandleException(ex, "Toggle favorite theatre");
            }
        }

        /// <summary>
        /// Opens the device's maps at the theatre.
        /// </summary>
        public async Task OpenExternalMap(string name, float latitude, float longitude)
        {
            await Microsoft.Maui.ApplicationModel.Map.Default.OpenAsync(latitude, longitude, new Microsoft.Maui.ApplicationModel.MapLaunchOptions { Name = name });
        }

        [RelayCommand]
        private async Task TheaterSelected()
        {
            // Both branches do the same three steps. On iOS the tab switch comes first; on other
            // platforms it comes after the stack is cleared.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                SetActiveTab(MainPageTab.Theaters);
                MobileApp.Instance.SelectedTheater = Theater;
                await _navService.ClearStack();
            }
            else
            {
                
                MobileApp.Instance.SelectedTheater = Theater;
                await _navService.ClearStack();
                SetActiveTab(MainPageTab.Theaters);
            }

        }
    }
}
