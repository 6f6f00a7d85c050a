using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestMoviesPage : TalvabexContentPage<TestMoviesViewModel>
{
    public TestMoviesPage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // The scroller binds to its own view model, which the page's view model holds.
        FeaturedScrollerView.ViewModel = ViewModel.FeaturedScrollerViewModel;
    }

    public override void Stop()
    {
        FeaturedScrollerView.Stop();
        base.Stop();
    }
}
