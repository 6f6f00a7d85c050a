/*
 * Hosts the nearby theaters tab, passing the view model's LocateSearchTheatersViewModel to the
 * child view and stopping that child along with itself.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;


public partial class NearbyTheatersTabView : TalvabexContentView<NearbyTheatersViewModel>, ITalvabexScrollableView
{
    public NearbyTheatersTabView()
    {
        InitializeComponent();
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // The binding context can change while no view model is available, so the child is only
        // rebound when one exists.
        if (ViewModel != null)
            LocateSearchNearByTheatersView.BindingContext = ViewModel.LocateSearchTheatersViewModel;
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        LocateSearchNearByTheatersView.BindingContext = ViewModel.LocateSearchTheatersViewModel;
    }

    public override void Stop()
    {
        LocateSearchNearByTheatersView.Stop();
        base.Stop();
    }

    public void ScrollToTop()
    {
        // The scroll is animated and not awaited, so this returns before it finishes.
        ScrollView.ScrollToAsync(0, 0, true);
    }
}
