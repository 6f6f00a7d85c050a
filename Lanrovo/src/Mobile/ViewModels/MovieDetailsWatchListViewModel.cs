namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Watch-list row of the movie detail list. The list's template selector maps it to
/// MovieDetailWatchListView; the detail page itself keeps the watch list in its toolbar.
/// </summary>
public partial class MovieDetailsWatchListViewModel : TalvabexViewModel
{
}
