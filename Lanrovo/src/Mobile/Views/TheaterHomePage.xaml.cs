/*
 * Shows a theater home page made of info sections and a showtimes list, with a second copy of the
 * date selector pinned above the list once the inline selector scrolls out of view. The
 * constructor hides the sections and builds that pinned copy. View-model property changes then
 * reveal the sections and hand each child view its view model by property name. Scroll events
 * switch the pinned copy on or off and sync scroll positions between the two selectors. The
 * scroll, size and messenger handlers exist only between OnAppearing and OnDisappearing.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views;

public partial class TheaterHomePage : ITalvabexScrollableView
{
    private double _stickyTop;
    /// <summary>
    /// Second selector instance, hosted alone in LockedHeaderStack; it is given the same view model
    /// as ShowDateSelector once that loads.
    /// </summary>
    private ShowDateSelectorView? _stickyShowDateSelector;
    private bool _firstScroll = true;

    public TheaterHomePage()
    {
        InitializeComponent();

        // Sections stay hidden until the first view-model property change, which shows them all.
        SetSectionsVisibility(false);
        SetupStickyHeader();
    }

    private void TheaterInfo_SizeChanged(object? sender, EventArgs e)
    {
        UpdateHeader();
    }

    private void SetSectionsVisibility(bool visibility)
    {
        TheaterBulletin.IsVisible = visibility;
        FeaturedMovies.IsVisible = visibility;
        TheaterAmenities.IsVisible = visibility;
        TheaterInfo.IsVisible = visibility;
        Promos.IsVisible = visibility;
    }

    private void HeaderStack_LayoutChanged(object? sender, EventArgs e)
    {
        _firstScroll = true;
    }

    private void SetupStickyHeader()
    {
        // Stops any previous pinned selector before replacing it, and clears the stack so it holds
        // only the new one; it starts hidden until scrolling reveals it.
        _stickyShowDateSelector?.Stop();
        _stickyShowDateSelector = new ShowDateSelectorView(false, false);
        LockedHeaderStack.Children.Clear();
        LockedHeaderStack.Children.Add(_stickyShowDateSelector);
        LockedHeaderStack.IsVisible = false;
    }

    public override void Stop()
    {
        // Each child is null-checked before being stopped, and base.Stop runs last, after all
        // children.
        TheaterInfo?.Stop();
        FeaturedMovies?.Stop();
        TheaterAmenities?.Stop();
        Promos?.Stop();
        ShowDateSelector?.Stop();
        _stickyShowDateSelector?.Stop();
        ShowtimeSortModeView?.Stop();
        base.Stop();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        WeakReferenceMessenger.Default.Register<FindMovieForShowtimeMessage>(this, OnTimeSelected);
        MainListView.Scrolled += MainListView_Scrolled;
        HeaderStack.SizeChanged += HeaderStack_LayoutChanged;
        TheaterInfo.SizeChanged += TheaterInfo_SizeChanged;
    }

    private void MainListView_Scrolled(object? sender, ItemsViewScrolledEventArgs e)
    {
        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
        {
            // Android passes the offset before this scroll step: an offset of 500 with a delta of
            // 20 gives 480.
            ProcessScroll(e.VerticalOffset - e.VerticalDelta);
        }
        else
        {
            ProcessScroll(e.VerticalOffset);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Mirrors every registration in OnAppearing, so handlers are not attached twice when the
        // page reappears.
        WeakReferenceMessenger.Default.Unregister<FindMovieForShowtimeMessage>(this);
        MainListView.Scrolled -= MainListView_Scrolled;
        TheaterInfo.SizeChanged -= TheaterInfo_SizeChanged;
        HeaderStack.SizeChanged -= HeaderStack_LayoutChanged;
    }

    private void ProcessScroll(double scrollValue)
    {
        _stickyTop = HeaderStack.Height - ShowDateSelector.Height;
        // The inline selector counts as hidden once the list offset reaches its Y position: with
        // the selector at Y 300, an offset of 300 shows the pinned copy and 299 hides it.
        var isSelectorInHiddenZone = scrollValue >= ShowDateSelector.Frame.Y;

        // Keep sticky header synced when scrolling back up
        if (!isSelectorInHiddenZone && LockedHeaderStack.IsVisible)
        {
            ShowDateSelector.SyncScrollPositions(_stickyShowDateSelector);
        }

        // Acts only on a transition between hidden and shown; the batch groups the position sync
        // and the visibility change into one layout update.
        if (isSelectorInHiddenZone != LockedHeaderStack.IsVisible)
        {
            MainListView.BatchBegin();
            _stickyShowDateSelector.SyncScrollPositions(ShowDateSelector);
            LockedHeaderStack.IsVisible = isSelectorInHiddenZone;
            MainListView.BatchCommit();
        }
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    public override void ApplyTheme(Microsoft.Maui.ApplicationModel.AppTheme theme)
    {
        base.ApplyTheme(theme);

        TheaterInfo?.ApplyTheme(theme);
    }

    private void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
    {
        // Runs for every property name, including ones the switch ignores, so any change reveals
        // the sections and refreshes the header.
        SetSectionsVisibility(true);
        UpdateHeader();

        switch (eventArgs.PropertyName)
        {
            case "TheaterInfo":
                this.TheaterInfo.ViewModel = ViewModel.TheaterInfo;
                break;
            case "FeaturedMovies":
                this.FeaturedMovies.ViewModel = ViewModel.FeaturedMovies;
                break;
            case "TheaterAmenities":
                this.TheaterAmenities.ViewModel = ViewModel.TheaterAmenities;
                break;
            case "Promos":
                this.Promos.ViewModel = ViewModel.Promos;
                break;
            case "TopBulletinViewModel":
                this.TheaterBulletin.ViewModel = ViewModel.TopBulletinViewModel;
                break;
            case "ShowDateSelectorViewModel_Loaded":
                ShowDateSelector.ViewModel = ViewModel.ShowDateSelector;
                // Both selectors share one view model so their dates match, and the pinned copy is
                // reset to hidden until the next scroll shows it.
                _stickyShowDateSelector.ViewModel = ViewModel.ShowDateSelector;
                _stickyShowDateSelector.IsVisible = true;
                LockedHeaderStack.IsVisible = false;
                break;
            case "TheaterShowtimesViewModel_Loaded":
                UpdateShowtimes();
                UpdateFooter();
                break;
            case nameof(ViewModel.OfflineViewModel):
                OfflineView.SetVM(ViewModel.OfflineViewModel);
                break;
            case nameof(ViewModel.TheaterChanged):
                // Scrolls only when the flag is true; a false value is ignored.
                if (ViewModel.TheaterChanged)
                {
                    ScrollToTop();
                }
                break;
        }
    }

    private void UpdateShowtimes()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The list source is assigned through the main thread.
            MainListView.ItemsSource = (ViewModel.ListData.ListItems);
        });
    }

    private void OnTimeSelected(object r, FindMovieForShowtimeMessage msg)
    {
        // With no matching showtime nothing scrolls.
        var match = this.ViewModel.FindFirstShowtimePosition(msg.SelectedDateTime);

        if (match != null)
        {
            int totalItems = ViewModel.ListData.ListItems.Cast<object>().Count();
            int itemPosition = ViewModel.ListData.ListItems.IndexOf(match);

            // On iOS the target is three rows past the match, clamped to the last row: a match at
            // index 8 of 10 items gives 11, clamped to 9. Other platforms ignore this index and
            // center on the matched item itself.
            itemPosition += 3;
            if (itemPosition >= totalItems)
            {
                itemPosition = totalItems - 1;
            }

            if (IsiOS())
                this.MainListView.ScrollTo(itemPosition, position: ScrollToPosition.MakeVisible, animate: false);
            else
                this.MainListView.ScrollTo(match, null, ScrollToPosition.Center, false);
        }
    }

    private void UpdateFooter()
    {
        // The footer is cleared first and an error view is built only when either view model
        // reports ShowTryAgain.
        MainListView.Footer = null;

        if (ViewModel.ShowDateSelector.ShowTryAgain ||
            ViewModel.TheaterShowtimes.ShowTryAgain)
        {
            // The retry view is bound to the showtimes view model even when it is the date
            // selector that failed.
            var errorLoadingView = new ErrorLoadingView
            {
                ViewModel = this.ViewModel.TheaterShowtimes,
            };

            var errorView = new ContentView
            {
                Padding = new Thickness(0, 20, 0, 20),
                Content = errorLoadingView,
            };
            // The code-built footer gets the application resources so that resource lookups inside
            // it can resolve.
            errorView.Resources = App.Current!.Resources;

            MainListView.Footer = errorView;
        }
        else
        {
            MainListView.Footer = null;
        }
    }

    public void ScrollToTop()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Jumps without animation to index 0 of group 0.
            this.MainListView.ScrollTo(0, 0, position: ScrollToPosition.Start, animate: false);

            // Hide sticky header after scroll settles
            await Task.Delay(300);
            LockedHeaderStack.IsVisible = false;
        });
    }

    private bool IsiOS()
    {
        return DeviceInfo.Current.Platform == DevicePlatform.iOS;
    }

    private void UpdateHeader()
    {
        // Skipped while the page is busy, while a pull-to-refresh is running, or on platforms
        // other than iOS.
        if (base.IsBusy || Refresher.IsRefreshing || !IsiOS()) return;
        // Forces the list header to measure itself again, so it can resize after TheaterInfo
        // changes size or the view model changes.
        if (this.MainListView.Header is VisualElement header) header.InvalidateMeasureNonVirtual(InvalidationTrigger.Undefined);
    }
}
