/*
 * Gives the cast list in the movie detail view its item template, so each cast member is drawn by
 * CastMemberItemTemplate.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;

using CommunityToolkit.Maui.Markup;




using Microsoft.Maui.Controls.Shapes;

using Mopups.Services;

/// <summary>
/// MovieDetailInfoView view.
/// </summary>
public partial class MovieDetailInfoView : TalvabexContentView<MovieDetailInfoViewModel>
{
    private void LoadDataTemplate()
    {
        // The factory delegate lets DataTemplate build a separate CastMemberItemTemplate for each
        // item instead of sharing one.
        castMembersCollectionView.ItemTemplate = new DataTemplate(() => new CastMemberItemTemplate());
    }
}
