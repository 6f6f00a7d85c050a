/*
 * Shows up to five of the account's favorite theaters on the home screen and keeps them in step
 * with the shared Account instance. The constructor subscribes to the account's favorite-toggle
 * and login events, and Stop removes those same handlers, so each instance should be stopped once
 * it is done. LoadData rebuilds the list from Account.Instance.Favorites, while the toggle handler
 * patches it one item at a time. Both paths recompute ShowFavorites and NavigateCaption, and the
 * caption text and the navigation tag both depend on the same more-than-five test.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class HomeFavoriteTheatersViewModel : TalvabexViewModel, ICloseOnSignOut
    {
        private bool _showFavorites;
        private ObservableCollection<TheaterItemViewModel> _favoriteTheaters;
        /// <summary>
        /// With six favorites the caption is "View All Favorite Theatres", but with exactly five it
        /// is "Find Nearby Theatres", because the test is strictly greater than five.
        /// </summary>
        public string NavigateCaption => Account.Instance.Favorites.Count > 5 ? "View All Favorite Theatres" : "Find Nearby Theatres";
        public bool ShowFavorites
        {
            get => _showFavorites;
            protected set {
                _showFavorites = value;
                RaisePropertyChanged(nameof(ShowFavorites));
            }
        }

        public ObservableCollection<TheaterItemViewModel> FavoriteTheaters
        {
            get => _favoriteTheaters;
            protected set
            {
                _favoriteTheaters = value;
                RaisePropertyChanged(nameof(FavoriteTheaters));
                // The caption is raised here too, since replacing the list may follow a change in
                // the favorites count.
                RaisePropertyChanged(nameof(NavigateCaption));
            }
        }

        public HomeFavoriteTheatersViewModel()
        {
            Title = "Your Favorite Theatres";
            FavoriteTheaters = new ObservableCollection<TheaterItemViewModel>();
            MakeThreadSafe(FavoriteTheaters);
            NavigateCommand = SetupAsyncCommand<TheaterViewModel>(NavigateHandler);

            Account.Instance.FavoriteTheaterToggled += OnFavoriteTheaterToggled;
            Account.Instance.LoginStateChanged += OnLoginStateChanged;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            
            // IsInitialized is cleared after base.Initialize and set again only once LoadData has
            // finished.
            IsInitialized = false;
            await LoadData();
            IsInitialized = true;
        }

        public override void Stop()
        {
            base.Stop();
            
            Account.Instance.FavoriteTheaterToggled -= OnFavoriteTheaterToggled;
            Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        }

        public Task LoadData()
        {
            // Take(5) caps the list at five items even when the account holds more, and setting
            // the property raises both change notifications.
            FavoriteTheaters = new ObservableCollection<TheaterItemViewModel>(
                Account.Instance.Favorites.Select(x => new TheaterItemViewModel(x, false, TheaterItemNavigationMode.New))
                                          .Take(5));
            // Each replacement collection gets MakeThreadSafe again, as the constructor did for
            // the first one.
            MakeThreadSafe(FavoriteTheaters);
            ShowFavorites = FavoriteTheaters.Count > 0;
            return Task.CompletedTask;
        }

        public ICommand NavigateCommand { get; protected set; }
        private async Task NavigateHandler(TheaterViewModel viewModel)
        {
            await this.NavigateModal<TheatersViewModel, TheatersViewModel.Parameters>(
                new TheatersViewModel.Parameters { SelectedTag = Account.Instance.Favorites.Count > 5 ? TheatersViewModel.FavoritesTag : TheatersViewModel.NearbyTag }, true);
        }

        private void OnFavoriteTheaterToggled(object sender, FavoriteTheaterToggledArgs e)
        {
            var item = FavoriteTheaters.FirstOrDefault(x => x.Theater.Id == e.Theater.Id);
            if (item != null)
            {
                // A theater that is already listed and becomes a favorite again only needs its
                // IsFavorite binding refreshed.
                if (e.IsFavorite)
                {
                    item.RaisePropertyChanged(nameof(TheaterItemViewModel.IsFavorite));
                }
                else if (!e.IsFavorite && !item.Equals(e.Sender))
                {
                    // A theater that is no longer a favorite is removed, unless the toggle came
                    // from this same item (e.Sender), in which case it stays listed.
                    FavoriteTheaters.Remove(item);
                }
            }
            else
            {
                // New favorites are appended only while fewer than five are shown, which keeps the
                // same cap that LoadData applies.
                if (e.IsFavorite && FavoriteTheaters.Count < 5)
                {
                    FavoriteTheaters.Add(new TheaterItemViewModel(e.Theater, false, TheaterItemNavigationMode.New));
                }
            }
            
            ShowFavorites = FavoriteTheaters.Count > 0;
            RaisePropertyChanged(nameof(NavigateCaption));
        }

        private async void OnLoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            // A login change may replace the whole favorites set, so the list is rebuilt rather
            // than patched.
            await LoadData();
            ShowFavorites = FavoriteTheaters.Count > 0;
            RaisePropertyChanged(nameof(NavigateCaption));
        }
    }
}
