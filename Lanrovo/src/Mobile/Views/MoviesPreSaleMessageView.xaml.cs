using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// A movie's pre-sale message with its optional link.
/// </summary>
public partial class MoviesPreSaleMessageView : TalvabexContentView<MoviePreSaleMessageViewModel>
{
    public MoviesPreSaleMessageView()
    {
        InitializeComponent();
    }
}
