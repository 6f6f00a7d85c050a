/*
 * Keeps the home screen's watch-list strip in step with the account's watch list. The constructor
 * and LoadWatchList subscribe to WatchListChangeMessage, and each message reloads the list. Stop
 * drops every messenger registration for this instance, which is why LoadWatchList registers again
 * when needed. ShowWatchList opens the full list only when the app is online and the user is
 * logged in.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class HomeWatchListViewModel : TalvabexViewModel
    {
        [ObservableProperty] private ObservableRangeCollection<HomeWatchListItemViewModel> _homeWatchList = new ObservableRangeCollection<HomeWatchListItemViewModel>();

        /// <summary>
        /// Computed from the collection, so it needs an explicit change notice after each reload.
        /// </summary>
        public bool IsEmptyWatchList { get { return HomeWatchList == null || HomeWatchList.Count == 0; } }

        public HomeWatchListViewModel()
        {
            // Called on the collection before any items are added.
            MakeThreadSafe(HomeWatchList);
            WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, async (r, obj) => await OnWatchListChanged(r, obj));
            IsBusy = false;
        }

        public override void Stop()
        {
            base.Stop();

            WeakReferenceMessenger.Default.UnregisterAll(this);
        }

        public async Task LoadWatchList()
        {
            // Home keeps this view model across a restart, after Stop has dropped its registration.
            if (!WeakReferenceMessenger.Default.IsRegistered<WatchListChangeMessage>(this))
                WeakReferenceMessenger.Default.Register<WatchListChangeMessage>(this, async (r, obj) => await OnWatchListChanged(r, obj));
            try
            {
                // A load that starts while another is running returns without reloading.
                if (IsBusy)
                    return;
                IsBusy = true;
                // When IsLightWeightWatchList is true, GetCustomerWatchList(false) runs before
                // MoviesWatchList is read.
                if (Account.Instance.IsLightWeightWatchList())
                    await Account.Instance.GetCustomerWatchList(false);
                var collection = HomeWatchListItemViewModel.MovieMetaDataToViewModel(Account.Instance.MoviesWatchList);
                HomeWatchList.Clear();
                // The items are cleared and then added in one range with an Add action.
                HomeWatchList.AddRange(collection, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                // IsEmptyWatchList has no backing field, so the view only re-reads it after this
                // call.
                RaisePropertyChanged("IsEmptyWatchList");
                RaisePropertyChanged("HomeWatchList");
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Event Handlers
        private async Task OnWatchListChanged(object r, WatchListChangeMessage obj)
        {
            await LoadWatchList();
        }
        #endregion

        #region Commands
        [RelayCommand]
        private async Task ShowWatchList()
        {
            if (MobileApp.Instance.Mode == MobileAppMode.Online)
            {
                // Online but not logged in, the tap does nothing and shows no alert.
                if (Account.Instance.IsLoggedIn)
                {
                    await Navigate<WatchListViewModel>(true);
                }
            }
            else
            {
                // offline don't allow link to watchlist
                ShowAlert("Offline", "You must be online to access your watch list.", "OK");
            }
        }
        #endregion
    }
}
