/*
 * Runs the Nearby tab by wrapping a child LocateSearchTheatersViewModel set up for nearby-theatre
 * search, and switches between that child's view and an inline try-again panel. Initialize passes
 * modal state to the child and calls LoadData, which TryAgainCommand also reruns after a failure.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class NearbyTheatersViewModel : TalvabexViewModel
    {
        private const string InlineErrorTitle = "Error loading nearby theatres.";

        [ObservableProperty]
        private LocateSearchTheatersViewModel _locateSearchTheatersViewModel;

        [ObservableProperty]
        private bool _showLocateSearchTheatersView;

        public NearbyTheatersViewModel()
        {
            Title = "Nearby";

            LocateSearchTheatersViewModel = new LocateSearchTheatersViewModel(10, LocateSearchTheaterMode.SearchNearByTheaters, null);
            TryAgainCommand = SetupAsyncCommand(LoadData);
        }

        public override void Stop()
        {
            LocateSearchTheatersViewModel.Stop();
            base.Stop();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Held false while data loads, even if the base initialization set it, and set true
            // only after LoadData returns.
            IsInitialized = false;
            LocateSearchTheatersViewModel.SearchVisible = false;
            LocateSearchTheatersViewModel.InModalNavigation = this.InModalNavigation;

            await LoadData();

            IsInitialized = true;
        }

        public async Task LoadData()
        {
            try
            {
                // Both panels are hidden first, so a retry shows neither stale content nor a stale
                // error while busy.
                this.ShowLocateSearchTheatersView = false;
                this.ShowTryAgain = false;

                this.IsBusy = true;

                await LocateSearchTheatersViewModel.Initialize();
                this.ShowTryAgain = false;
                this.ShowLocateSearchTheatersView = true;
            }
            catch (Exception exc)
            {
                // A failure in the child's load is logged, and the try-again panel shows the fixed
                // title with blank help text.
                MobileApp.Instance.LogException(exc);
                this.TryAgainHeaderText = InlineErrorTitle;
                this.TryAgainHelpText = string.Empty;
                this.ShowTryAgain = true;
            }
            finally
            {
                this.IsBusy = false;
                // Runs after success or failure, so the busy flag is cleared and the bindings
                // refresh.
                RaiseAllPropertiesChanged();
            }
        }
    }
}
