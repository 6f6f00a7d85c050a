using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Every movie a search found.
/// </summary>
public partial class OmniSearchMovieResultPage : TalvabexContentPage<OmniSearchMovieResultViewModel>
{
    public OmniSearchMovieResultPage()
    {
        InitializeComponent();
    }
}
