using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// View of MovieDetailsWatchListViewModel in the movie detail list.
/// </summary>
public class MovieDetailWatchListView : TalvabexContentView<MovieDetailsWatchListViewModel>
{
}
