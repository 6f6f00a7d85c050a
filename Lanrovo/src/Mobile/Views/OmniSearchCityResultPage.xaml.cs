using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Every city a search found; picking one shows the theatres near it.
/// </summary>
public partial class OmniSearchCityResultPage : TalvabexContentPage<OmniSearchCityResultViewModel>
{
    public OmniSearchCityResultPage()
    {
        InitializeComponent();
    }
}
