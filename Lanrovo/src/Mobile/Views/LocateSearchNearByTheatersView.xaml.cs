using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Theatre search by ZIP code or device location with the list of theatres found.
/// </summary>
public partial class LocateSearchNearByTheatersView : TalvabexContentView<LocateSearchTheatersViewModel>
{
    public LocateSearchNearByTheatersView()
    {
        InitializeComponent();
    }
}
