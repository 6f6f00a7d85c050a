using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Every reward a search found.
/// </summary>
public partial class OmniSearchRewardResultPage : TalvabexContentPage<OmniSearchRewardResultViewModel>
{
    public OmniSearchRewardResultPage()
    {
        InitializeComponent();
    }
}
