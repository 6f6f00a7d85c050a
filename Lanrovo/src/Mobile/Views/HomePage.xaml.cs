/*
 * Home screen code-behind that keeps child views in step with its HomeViewModel and with
 * notification counts. Handlers are attached in the constructor and when the view model is set,
 * and Stop detaches them, so Stop should run when the page is done. Changes to view model
 * properties pass the new child view models to the matching views, and appearing reloads one
 * section after a theater change.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Messaging;


namespace Lanrovo.Mobile.Views;

public partial class HomePage : TalvabexContentPage<HomeViewModel>, ITalvabexScrollableView
{
    #region constructors
    public HomePage()
    {
        InitializeComponent();

        ShowNotificationIcon = true;

        // Removed again in Stop, since the singleton's event would otherwise keep holding this
        // page.
        NotificationsMgr.Instance.NotificationCountsChanged += Instance_NotificationCountsChanged;
    }
    #endregion

    #region overrides
    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }
    void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(HomeViewModel.AccountDashboardViewModel):
                {
                    var accountSummaryErrorViewModel = new AccountSummaryErrorViewModel(ViewModel.AccountDashboardViewModel, ViewModel.TryAgainCommand);
                    AccountDashboardView.SetTryAgainViewModel(accountSummaryErrorViewModel);
                }
                break;
            case nameof(HomeViewModel.SignedOutUserViewModel):
                SignedOutUserTemplate.ViewModel = ViewModel.SignedOutUserViewModel;
                break;
            case nameof(HomeViewModel.HomeLocationDisplayViewModel):
                HomeLocationDisplayView.ViewModel = ViewModel.HomeLocationDisplayViewModel;
                // Removing before adding leaves exactly one handler even when this property is
                // raised several times.
                ViewModel.HomeLocationDisplayViewModel.PerformedSearch -= ScrollToTheatersList;
                ViewModel.HomeLocationDisplayViewModel.PerformedSearch += ScrollToTheatersList;
                break;
            // Matches any raised property named ListItems and rebinds the layout to
            // ViewModel.ListData.ListItems.
            case nameof(ListViewModel.ListItems):
                BindableLayout.SetItemsSource(HomeContentLayout, ViewModel.ListData.ListItems);
                break;
        }

    }
    void ScrollToTheatersList(object sender, EventArgs e)
    {
    }
    public override void Stop()
    {
        base.Stop();

        WeakReferenceMessenger.Default.UnregisterAll(this);

        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;

        if (ViewModel.HomeLocationDisplayViewModel != null)
            ViewModel.HomeLocationDisplayViewModel.PerformedSearch -= ScrollToTheatersList;

        NotificationsMgr.Instance.NotificationCountsChanged -= Instance_NotificationCountsChanged; 
    }

    public void ScrollToTop()
    {
        // Not awaited, so the animated scroll to the origin runs without blocking the caller.
        ScrollView.ScrollToAsync(0,0, true);
    }
    #endregion

    private void Instance_NotificationCountsChanged(object sender, NotificationCounts e)
    {
        // The toolbar update is posted to the main thread, and a null argument makes the
        // comparison false, so the unviewed image is switched off.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            SetNotificationToolbarImage(e?.UnviewedNotifications > 0);
        });
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (ViewModel != null && ViewModel.TheaterChanged)
        {
            ViewModel.GoNowViewModel?.ReloadCommand.Execute(null);
            // Clearing the flag after reloading means the reload runs once per theater change, not
            // on every appearance.
            ViewModel.TheaterChanged = false;
        }
    }
}
