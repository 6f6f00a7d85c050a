/*
 * Sets up the movies page with its view model, binds the pull-refresh control and runs
 * scroll-to-top requests from a shared service on the main thread.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

[SuppressMessage("Usage", "BINDING003:Binding expression path error; tag is not found in the object, or the tag's type does not match the source given")]
public partial class MoviesPage : TalvabexContentPage<MoviesViewModel>, ITalvabexScrollableView
{
    public MoviesPage(MoviesViewModel viewModel, IScrollToTabTopService scrollToTabTopService)
    {
        InitializeComponent();
        // The same instance serves as BindingContext and ViewModel, so the bindings below use one
        // source.
        BindingContext = ViewModel = viewModel;

        parentControl.SetBinding(PropertyId, nameof(ViewModel.PullRefreshCommand), source: ViewModel);
        parentControl.SetBinding(PropertyId, nameof(BindingContext), source: BindingContext);
        // Refreshes the pull view whenever the control's binding context changes.
        parentControl.BindingContextChanged += (_, _) =>
        parentControl.RefreshPullView();
        scrollToTabTopService.ScrollToTabTop += (_, _) =>
        {
            // The service event may be raised off the UI thread, so ShouldScrollToTop is called
            // directly only when already on the main thread and queued there otherwise.
            if (MainThread.IsMainThread)
                ShouldScrollToTop();
            else
                MainThread.BeginInvokeOnMainThread(ShouldScrollToTop);
        };
    }
}
