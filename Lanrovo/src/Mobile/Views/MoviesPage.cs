/*
 * When its view model is set, the page hands the child view models to their views, subscribes to
 * PropertyChanged and builds the category tabs. Later property changes rebuild the tabs, move the
 * selection, or swap the prompt's view model. Choosing a tab loads that category's movies. Stop
 * undoes the subscription and stops each child view that OnViewModelSet wired.
 */
using System.ComponentModel;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Movies tab: one tab per movie category, the movie cards of the selected category (built by
/// LoadDataTemplate), the location search and the filter chips.
/// </summary>
public partial class MoviesPage : TalvabexContentPage<MoviesViewModel>, ITalvabexScrollableView
{
    public MoviesPage()
    {
        InitializeComponent();

        // The cards are MovieItemViews bound to each MovieItemViewModel; they replace the
        // layout's selector, which maps only MovieMetaData items.
        BindableLayout.SetItemTemplateSelector(MoviesGrid, null);
        BindableLayout.SetItemTemplate(MoviesGrid, new DataTemplate(LoadDataTemplate));
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        LocateSearchView.ViewModel = ViewModel.LocateSearchViewModel;
        RecommendedMoviesView.ViewModel = ViewModel.RecommendedMoviesViewModel;
        FeaturedScrollerView.ViewModel = ViewModel.FeaturedScrollerViewModel;
        dismissiblePushNotificationPromptView.ViewModel = ViewModel.DismissiblePushNotificationPromptViewModel;
        CreateCategoryTabs();
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(MoviesViewModel.Categories):
                CreateCategoryTabs();
                break;
            case nameof(MoviesViewModel.AutoScrollToIndex):
                // The returned task is not awaited, so the handler returns before the tab finishes
                // changing.
                _ = TabControl.SetSelected(ViewModel.AutoScrollToIndex);
                break;
            case nameof(MoviesViewModel.DismissiblePushNotificationPromptViewModel):
                dismissiblePushNotificationPromptView.ViewModel = ViewModel.DismissiblePushNotificationPromptViewModel;
                break;
        }
    }

    private void CreateCategoryTabs()
    {
        // The tabs are rebuilt on the main thread. Errors are caught inside the lambda because
        // nothing awaits it.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                // A missing view model or category list gives no tabs instead of an exception.
                var categories = ViewModel?.Categories?.ToList() ?? new List<string>();
                TabControl.CreateTabs(categories);
                // An absent selected category gives IndexOf −1, which Math.Max turns into 0, the
                // first tab. With categories A, B and C and "B" selected, tab 1 is chosen.
                await TabControl.SetSelected(Math.Max(0, categories.IndexOf(ViewModel?.SelectedCategory)));
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        });
    }

    private async void TabSelectionChanged(object sender, TabSelectionChangedArgs e)
    {
        try
        {
            // Out-of-range indexes, such as −1 or a stale index after the categories shrink, load
            // nothing.
            if (e.NewTabIndex >= 0 && e.NewTabIndex < ViewModel.Categories.Count)
            {
                await ViewModel.LoadMoviesForSelectedCategory(ViewModel.Categories[e.NewTabIndex]);
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    public override void Stop()
    {
        // Matches the subscription made in OnViewModelSet, so the view model no longer calls back
        // into a stopped page.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        LocateSearchView.Stop();
        RecommendedMoviesView.Stop();
        FeaturedScrollerView.Stop();
        dismissiblePushNotificationPromptView.Stop();
        base.Stop();
    }

    public void ScrollToTop()
    {
        // The scroll is animated and not awaited.
        ScrollView.ScrollToAsync(0, 0, true);
    }
}
