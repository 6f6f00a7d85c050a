/*
 * Backs the placeholder shown when a movie has no showtimes. It sets a default title and body and
 * has a BrowseMovies command that returns the user to the Movies tab.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class NoShowtimesItemViewModel : TalvabexViewModel
    {
        public NoShowtimesItemViewModel()
        {
        }

        [ObservableProperty]
        string _movieTitle = "Looking for Tickets?";

        [ObservableProperty]
        string _body = "Tickets for this movie are not yet on sale.";

        [RelayCommand]
        private async Task BrowseMovies()
        {
            try
            {
                // The Movies tab is selected before the navigation stack is cleared to its root. A
                // failure in either step is logged and swallowed, so the command does not throw to
                // the view.
                SetActiveTab(MainPageTab.Movies, null);
                await ClearToRoot();
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }
    }
}
