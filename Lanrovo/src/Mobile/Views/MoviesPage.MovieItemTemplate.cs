/*
 * Builds in code the view for each item in the movie list: a MovieItemView whose properties bind
 * to members of the item, wrapped in a left-indented stack. Converters for those bindings are
 * looked up by key, first in the page's resources and then in the application's.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;

public partial class MoviesPage : TalvabexContentPage<MoviesViewModel>, ITalvabexScrollableView
{
    private object LoadDataTemplate()
    {
        var movieItemView = new MovieItemView
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start,
        };

        // Binding to "." makes the item itself the view's context, so the paths below resolve
        // against that item.
        movieItemView.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
        movieItemView.SetBinding(MovieItemView.IsLikedProperty, new Binding("ToggleFavoriteMovieStatus"));
        movieItemView.SetBinding(MovieItemView.LikedMovieCommandProperty, new Binding("ToggleFavMovieStatusCommand"));
        movieItemView.SetBinding(MovieItemView.PressCommandProperty, new Binding("MovieItemTappedCommand"));
        movieItemView.SetBinding(MovieItemView.LongPressCommandProperty, new Binding("LongPressedCommand"));
        movieItemView.SetBinding(MovieItemView.PlayTrailerCommandProperty, new Binding("PlayTrailerCommand"));
        // The looked-up converter turns the trailer URL string into the overlay flag.
        movieItemView.SetBinding(MovieItemView.ShowTrailerOverlayProperty, new Binding(
            "MovieMetaData.PrimaryTrailer.Url",
            converter: FindConverter("IsStringNotNullOrWhiteSpaceConverter")));

        return new VerticalStackLayout
        {
            Margin = new Thickness(6, 0, 0, 0),
            Children =
            {
                movieItemView
            },
        };
    }

    private IValueConverter? FindConverter(string key)
    {
        // Page resources take precedence, and a null Application.Current counts as not found.
        if (Resources.TryGetValue(key, out var value)
            || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
        {
            // A resource found under the key that is not a converter yields null.
            return value as IValueConverter;
        }

        return null;
    }
}
