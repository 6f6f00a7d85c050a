/*
 * Shows a movie's details by handing each child view its sub-view-model when the page view model
 * reports it loaded. It adds a watch-list toolbar button when the setting allows, and keeps a
 * pinned copy of the show-date selector above the scroll view. OnViewModelSet subscribes to
 * view-model changes, and OnAppearing attaches the scroll handler that shows or hides the pinned
 * copy and syncs scroll positions between the two selectors. Stop and OnDisappearing detach these
 * handlers again.
 */
using System.ComponentModel;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.CustomElements;
using System.Linq;

namespace Lanrovo.Mobile.Views;

public partial class MovieDetailPage : TalvabexContentPage<MovieDetailViewModel>
{
    private ToolbarItem _favMovieToolbarItem = null;
    private FileImageSource _watchListActiveImage;
    private FileImageSource _watchListInActiveImage;

    /// <summary>
    /// Recomputed on every scroll as header height minus the embedded selector's height; e.g.
    /// header 900 and selector 120 give 780, so any ScrollY of 780 or more shows the pinned copy.
    /// </summary>
    private double _stickyTop;

    private ShowDateSelectorView _stickyShowDateSelector = null;

    public MovieDetailPage()
    {
        InitializeComponent();
        HideOmniSearch = MobileApp.Instance.Settings.WatchListActive;

        // The icon pair is picked from the theme once, at construction, so a later theme change
        // keeps these images.
        _watchListActiveImage = new FileImageSource() { File = App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.watchListActiveImage_1 : App.Current.NamedResources.watchListActiveImage_2 };
        _watchListInActiveImage = new FileImageSource() { File = App.Current.RequestedTheme == AppTheme.Light ? App.Current.NamedResources.watchListDisabledImage_1 : App.Current.NamedResources.watchListDisabledImage_2 };

		SetupStickyHeader();
    }

    private void SetupStickyHeader()
    {
		// On the first call the field is null and nothing is stopped; later calls stop the old
		// selector before replacing it.
		_stickyShowDateSelector?.Stop();
		_stickyShowDateSelector = new ShowDateSelectorView(false, true);
		LockedHeaderStack.Children.Clear();
		LockedHeaderStack.Children.Add(_stickyShowDateSelector);
		// Stays hidden until ProcessScroll finds the scroll offset past the threshold.
		LockedHeaderStack.IsVisible = false;
	}

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;

        headerStack.BindingContext = ViewModel;

        LocateSearchView.ViewModel = ViewModel.SearchTheaterVM;

		// While the field is still null, Contains is false and the item is created; once it is in
		// ToolbarItems, a repeat call adds no duplicate.
		if (!ViewModel.InModalNavigation && MobileApp.Instance.Settings.WatchListActive && !this.ToolbarItems.Contains(_favMovieToolbarItem))
        {
            _favMovieToolbarItem = new ToolbarItem()
            {
                IconImageSource = _watchListInActiveImage,
                Command = ViewModel.WatchListCommand,
                AutomationId = "Watch"
            };

            _favMovieToolbarItem.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            _favMovieToolbarItem.SetValue(AutomationProperties.NameProperty, "Favorite Movie");
            _favMovieToolbarItem.SetValue(AutomationProperties.HelpTextProperty, "Add or Remove a movie from your watch list");

            // Sets the icon from IsInWatchList before the item is shown.
            UpdateWatchListIcon();
			this.ToolbarItems.Add(_favMovieToolbarItem);
        }
    }

    public override void Stop()
    {
        // After this, property changes no longer reach the page unless OnViewModelSet subscribes
        // again.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        MainScroll.Scrolled -= MainScroll_Scrolled;

        PromosView?.Stop();
        MovieDetailInfoView?.Stop();
        ShowDateSelectorView?.Stop();
		_stickyShowDateSelector?.Stop();

		base.Stop();
    }

    protected override bool OnBackButtonPressed()
    {
        // Stops the view model before the base class handles the back navigation.
        ViewModel.Stop();

        return base.OnBackButtonPressed();
    }

    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();

			MainScroll.Scrolled += MainScroll_Scrolled;
            UpdateWatchListIcon();

            // When RetryWatchList is set, the watch-list command runs again each time the page
            // appears.
            if (ViewModel != null && ViewModel.RetryWatchList)
            {
                ViewModel.WatchListCommand.Execute(null);
            }         
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    private void MainScroll_Scrolled(object sender, ScrolledEventArgs e)
    {
        ProcessScroll(e.ScrollY);
    }

    private void ProcessScroll(double scrollValue)
    {
        _stickyTop = headerStack.Height - ShowDateSelectorView.Height;

        var shouldBeVisible = scrollValue >= _stickyTop;

        // Leaving the pinned state syncs the embedded selector with the pinned one, before the
        // toggle below syncs them the other way.
        if(!shouldBeVisible && LockedHeaderStack.IsVisible)
        {
			ShowDateSelectorView.SyncScrollPositions(_stickyShowDateSelector);
        }

        if (shouldBeVisible != LockedHeaderStack.IsVisible)
        {
            // The handler is detached while visibility changes, so Scrolled events raised
            // meanwhile do not re-enter ProcessScroll.
            MainScroll.Scrolled -= MainScroll_Scrolled;
            _stickyShowDateSelector.SyncScrollPositions(ShowDateSelectorView);

            if (LockedHeaderStack.IsVisible != shouldBeVisible)
            {
                LockedHeaderStack.IsVisible = shouldBeVisible;
            }            

            MainScroll.Scrolled += MainScroll_Scrolled;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        MainScroll.Scrolled -= MainScroll_Scrolled;
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
    {
        switch (eventArgs.PropertyName)
        {
            // These names are load notices raised by the view model, not bindable properties.
            case "MovieDetailInfoViewModel_Loaded":
                MovieDetailInfoView.ViewModel = ViewModel.MovieDetailInfoVM;
                Title = MovieDetailInfoView.ViewModel.MovieShortTitle;
                break;
            case "PromosViewModel_Loaded":
                PromosView.ViewModel = ViewModel.PromosViewVM;
                break;
            case "ShowDateSelectorViewModel_Loaded":
				ShowDateSelectorView.ViewModel = ViewModel.ShowDateSelectorVM;
                // Both selectors share one view model, so the pinned copy shows the same dates.
                _stickyShowDateSelector.ViewModel = ViewModel.ShowDateSelectorVM;

				_stickyShowDateSelector.IsVisible = true;
				// Hidden again until the next scroll event checks the threshold.
				LockedHeaderStack.IsVisible = false;
                break;
            case nameof(ViewModel.MovieBulletinVM):
				MovieDetailBulletin.ViewModel = ViewModel.MovieBulletinVM;
				break;
			case nameof(ViewModel.IsInWatchList):
				UpdateWatchListIcon();
                break;
        }
    }

    private void UpdateWatchListIcon()
    {
        // The icon only changes when the setting is on and the toolbar item was created in
        // OnViewModelSet.
        if (MobileApp.Instance.Settings.WatchListActive)
        {
            if (null != _favMovieToolbarItem)
            {
                if (ViewModel.IsInWatchList)
                {
                    _favMovieToolbarItem.IconImageSource = _watchListActiveImage;
                }
                else
                {
                    _favMovieToolbarItem.IconImageSource = _watchListInActiveImage;
                }
            }
        }
    }
}
