/*
 * Styles the share icon and label of a showtime item from its bound view model. A spotlighted
 * movie gets a fixed icon and text color picked by its light-theme flag, ignoring the app theme;
 * any other item gets the theme-switching icon and the default text color.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class ShareShowtimeItemTemplate : Grid
{
	public ShareShowtimeItemTemplate()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Runs after each binding-context change, since templates are reused across items.
    /// Non-spotlighted items get back the XAML theme-based icon and the style's color.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // A binding context of any other type leaves the icon and color as they were.
        if (BindingContext is ShareShowtimeItemViewModel viewModel)
        {
            // A null Movie, or one that is not a BasicMovie, also takes the else branch.
            if (viewModel.Movie is BasicMovie movie && movie.IsSpotlightedMovie)
            {
                ShareImage.Source = movie.IsSpotlightedMovieLightTheme ? (ImageSource)App.Current.NamedResources.share_showtimes_1 : (ImageSource)App.Current.NamedResources.share_showtimes_2;
                ShareLabel.TextColor = movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.lightBlack : App.Current.NamedResources.darkWhite;
            }
            else
            {
                ShareImage.SetAppTheme<ImageSource>(Image.SourceProperty, (ImageSource)App.Current.NamedResources.share_showtimes_1, (ImageSource)App.Current.NamedResources.share_showtimes_2);
                // Clearing the value keeps a color set for an earlier spotlighted item from
                // staying on this reused template.
                ShareLabel.ClearValue(Label.TextColorProperty);
            }
        }
    }
}
