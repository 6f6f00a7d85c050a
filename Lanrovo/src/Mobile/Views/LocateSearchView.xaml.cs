using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Compact location search in page headers: a ZIP code search and a search near the device.
/// </summary>
public partial class LocateSearchView : TalvabexContentView<LocateSearchTheatersViewModel>
{
    public LocateSearchView()
    {
        InitializeComponent();
    }
}
