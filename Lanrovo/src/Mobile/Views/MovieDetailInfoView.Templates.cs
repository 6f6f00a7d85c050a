using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// The item templates the layout names: a gallery image (built by MovieImageTemplate) and a cast
/// member, and the tap on a gallery image, which plays its trailer.
/// </summary>
public partial class MovieDetailInfoView
{
    private sealed partial class MovieImageTemplate
    {
        internal MovieDetailInfoView root;
    }

    private object LoadMovieImageTemplate() => new MovieImageTemplate { root = this }.LoadDataTemplate();

    private object LoadCastMemberTemplate() => new CastMemberItemTemplate();

    private void OnMovieImageTapped(object sender, TappedEventArgs e)
    {
        if ((sender as BindableObject)?.BindingContext is MovieImagesWithTrailersViewModel item && item.ShowTrailerOverlay)
        {
            VideoSelected?.Invoke(this, item);
            item.VideoCommand.Execute(null);
        }
    }
}

/// <summary>
/// Measures laid-out views for the movie information block; the block holds one but needs no
/// measurement on this host.
/// </summary>
public class MeasureService
{
}
