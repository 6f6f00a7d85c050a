/*
 * Shows a list of featured movies fetched from the movies client and keeps each item's watch-list
 * toggle in step with the account. Initialize loads the list. After that, watch-list change
 * messages update either one item by movie id or every item, and login state changes either
 * re-read or clear each item's status. Each of these paths sets IsBusy while it runs and clears it
 * in its finally block. Stop detaches the login handler.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Concurrent;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FeaturedScrollerViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Used only by GetFeaturedScroller to fetch the featured movies.
        /// </summary>
        private readonly IMoviesClient _moviesClient;

        [ObservableProperty]
        string _title;

        [ObservableProperty]
        ObservableRangeCollection<FeaturedScrollerItemViewModel> _featuredScrollerItems;

        /// <summary>
        /// Stays false while loading, when the response has no featured movies, and after a failed
        /// fetch.
        /// </summary>
        [ObservableProperty]
        public bool _shouldShowFeaturedScroller;

        public FeaturedScrollerViewModel(IMoviesClient moviesClient)
        {
            _moviesClient = moviesClient;
            // IsBusy stays true from construction until the fetch in Initialize completes and its
            // finally block clears it.
            IsBusy = true;

            FeaturedScrollerItems = new ObservableRangeCollection<FeaturedScrollerItemViewModel>();
            MakeThreadSafe(FeaturedScrollerItems);

            WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, OnWatchListChanged);

            Account.Instance.LoginStateChanged += Instance_LoginStateChanged;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Base initialization finishes before the featured list is fetched.
            await GetFeaturedScroller();
        }

        void OnWatchListChanged(object r, WatchListChangeMessage watchListChangeMessage)
        {
            try
            {
                IsBusy = true;

                // An early return still runs the finally block, so IsBusy is reset. Nothing
                // changes when the watch-list setting is not active.
                if (FeaturedScrollerItems == null || MobileApp.Instance?.Settings?.WatchListActive != true)
                {
                    return;
                }

                // A positive id targets a single item. For example, id 42 with Add sets item 42's
                // toggle to true, and with any other action sets it to false. Zero or a negative
                // id makes every item re-read its status from the account.
                if (watchListChangeMessage.LanrovoMoveId > 0)
                {
                    var featuredMovie = FeaturedScrollerItems?.FirstOrDefault(m => m.LanrovoMovieId == watchListChangeMessage.LanrovoMoveId);

                    if (featuredMovie == null)
                    {
                        return;
                    }

                    featuredMovie.ToggleFavoriteMovieStatus = watchListChangeMessage.Action == WatchListChangeAction.Add;

                }
                else
                {
                    // Refresh our watchlist toggle status on all models.
                    foreach (var featuredScrollerItem in FeaturedScrollerItems)
                    {
                        featuredScrollerItem.ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(featuredScrollerItem.LanrovoMovieId);
                    }
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }


        private async void Instance_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            try
            {
                IsBusy = true;

                if (MobileApp.Instance.Settings.WatchListActive && FeaturedScrollerItems != null && FeaturedScrollerItems.Count > 0)
                {
                    foreach (FeaturedScrollerItemViewModel featuredMovie in FeaturedScrollerItems)
                    {
                        if (Account.Instance.IsLoggedIn)
                        {
                            // Account is logged in, lets check that movies watchlist status.
                            featuredMovie.ToggleFavoriteMovieStatus = Account.Instance.IsMovieInWatchList(featuredMovie.LanrovoMovieId);

                            // Once its status is set, an item flagged with
                            // ToggleThisMovieInWatchList runs its own command, and the progress
                            // display is dismissed first.
                            if (featuredMovie.ToggleThisMovieInWatchList)
                            {
                                DismissProgress();
                                featuredMovie.FeaturedFavoriteMovieStatusCommand.Execute(null);
                            }
                        }
                        else
                        {
                            // Account is logged out so clear out our watchlist toggle status on all models.
                            featuredMovie.ToggleFavoriteMovieStatus = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. This matters because an async void handler
                // has no caller to observe them.
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void Stop()
        {
            try
            {
                Account.Instance.LoginStateChanged -= Instance_LoginStateChanged;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        async Task GetFeaturedScroller()
        {
            try
            {
                IsBusy = true;
                ShouldShowFeaturedScroller = false;

                var featuredScrollerResponse = await _moviesClient.GetFeaturedScroller();

                // A null FeaturedMovies gives a null comparison, which counts as false, so the
                // scroller is hidden.
                if (featuredScrollerResponse.Data.FeaturedMovies?.Count > 0)
                {
                    ShouldShowFeaturedScroller = true;

                    // Setting the list to null before assigning the new one raises two change
                    // notifications for bound views.
                    FeaturedScrollerItems = null;

                    // Drops movies whose PromoImage is exactly the base web URL. For example,
                    // three movies with one such image yield two items.
                    List<FeaturedScrollerItemViewModel> featuredMovies = featuredScrollerResponse.Data.FeaturedMovies.Where(
                        featuredMovie => featuredMovie.PromoImage != MobileApp.Instance.AppEnvironment.BaseWebUrl)
                        .Select(featuredMovie => new FeaturedScrollerItemViewModel(featuredMovie)).ToList();

                    FeaturedScrollerItems = new ObservableRangeCollection<FeaturedScrollerItemViewModel>(featuredMovies);
                }
                else
                {
                    ShouldShowFeaturedScroller = false;
                }
            }
            catch (Exception ex)
            {
                // On failure the scroller is hidden and the items from before stay in place.
                ShouldShowFeaturedScroller = false;
                MobileApp.Instance.LogException(ex);
                MobileApp.Instance.TraceError(nameof(FeaturedScrollerViewModel), ex.ToString());
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
