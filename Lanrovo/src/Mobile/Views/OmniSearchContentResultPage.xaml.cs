using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Every page a search found.
/// </summary>
public partial class OmniSearchContentResultPage : TalvabexContentPage<OmniSearchContentResultViewModel>
{
    public OmniSearchContentResultPage()
    {
        InitializeComponent();
    }
}
