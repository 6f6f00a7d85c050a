using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Favorite theatres panel of the home tab.
/// </summary>
public partial class HomeFavoriteTheatersView : TalvabexContentView<HomeFavoriteTheatersViewModel>
{
    public HomeFavoriteTheatersView()
    {
        InitializeComponent();
    }
}
