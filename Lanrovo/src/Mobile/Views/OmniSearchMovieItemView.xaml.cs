/*
 * Shows one movie search result, setting its poster and a theme-based placeholder whenever the
 * binding context changes, and passes taps to the view model's navigation command.
 */
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Transformations;

namespace Lanrovo.Mobile.Views;

public partial class OmniSearchMovieItemView : TalvabexContentView<OmniSearchMovieItemViewModel>
{
    public OmniSearchMovieItemView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // The light theme gets the first placeholder and any other theme the second; the same
        // image serves while loading and after a failed load.
        var placeholderImage = (App.Current.SelectedTheme == AppTheme.Light ? App.Current.NamedResources.posterPlaceholder_1 : App.Current.NamedResources.posterPlaceholder_2)!;
        MoviePoster.ErrorPlaceholder = placeholderImage;      
        MoviePoster.LoadingPlaceholder = placeholderImage;

        // When the URL is null or empty, the poster's Source is left unchanged.
        if (!string.IsNullOrEmpty(ViewModel?.Movie?.HiResMoviePosterUrl))
        {
            MoviePoster.Source = ViewModel.Movie.HiResMoviePosterUrl;
        }
    }

    protected void OnMovieTapped(object sender, EventArgs args)
    {
        // Exceptions from the command are logged instead of propagating out of the tap handler.
        try
        {
            ViewModel.NavigateToMovieDetailsCommand.Execute(ViewModel.Movie);
        }
        catch (Exception e)
        {
            MobileApp.Instance?.LogException(e);
        }
    }
}
