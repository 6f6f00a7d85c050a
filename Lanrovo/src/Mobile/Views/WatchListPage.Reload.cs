/*
 * Builds the watchlist page around a view model, either given or created from the shared app
 * controller, binds to it, and starts an initial load; Reload wraps the view model's data load in
 * a loading indicator.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class WatchListPage : TalvabexContentPage<WatchListViewModel>
{
    public WatchListPage() : this(new WatchListViewModel(AppController.SharedInstance))
    {
    }

    public WatchListPage(WatchListViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;
        BindingContext = ViewModel;

        IgnoreLoadDefaultErrors = true;
        // Of these flags, only the loading animation stays enabled.
        IgnoreLoadingAnimation = false;
        IgnoreLoadingError = true;
        IgnoreLoadingSuccess = true;
        IgnoreLoadingWarning = true;

        // Passes true only while the view model has no watchlist yet.
        InitialLoad(ViewModel.MoviesWatchlist is null);
    }

    public override async Task Reload()
    {
        await AppController.SharedInstance.DialogService.ShowLoading();
        await ViewModel.LoadData();
        await AppController.SharedInstance.DialogService.HideLoading();
    }
}
