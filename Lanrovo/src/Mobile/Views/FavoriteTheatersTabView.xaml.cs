using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Favorites tab of the theatres screen.
/// </summary>
public partial class FavoriteTheatersTabView : TalvabexContentView<FavoriteTheatersViewModel>
{
    public FavoriteTheatersTabView()
    {
        InitializeComponent();
    }
}
