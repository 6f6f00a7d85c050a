/*
 * Builds the view tree for one item of the movie images carousel: an absolute layout stacking a
 * cached still image under a play-icon overlay. Heights follow the carousel's HeightRequest, and
 * the image source, hint, overlay visibility and overlay command bind to the item's binding
 * context. A tap on the still goes to root's OnMovieImageTapped, and a tap on the overlay runs the
 * bound VideoCommand.
 */
using FFImageLoading.Maui;
using Microsoft.Maui.Layouts;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieDetailInfoView : TalvabexContentView<MovieDetailInfoViewModel>
{
    private sealed partial class MovieImageTemplate
    {
        internal object LoadDataTemplate()
        {
            var imageContainer = new AbsoluteLayout ();
            imageContainer.SetBinding (VisualElement.HeightRequestProperty, new Binding ("HeightRequest", source: root.ImagesCarousel));

            var movieImage = new CachedImage
            {
                Aspect = Aspect.AspectFill
            };
            // Proportional bounds of (0, 0, 1, 1) with all flags set stretch the image over the
            // whole container.
            AbsoluteLayout.SetLayoutBounds (movieImage, new Rect (0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags (movieImage, AbsoluteLayoutFlags.All);
            AutomationProperties.SetIsInAccessibleTree (movieImage, true);
            movieImage.SetBinding (VisualElement.HeightRequestProperty, new Binding ("HeightRequest", source: root.ImagesCarousel));
            movieImage.SetBinding (SemanticProperties.HintProperty, "AccessibilityText");
            // The first value applies in the light theme and the second in the dark theme; the
            // error placeholder uses the same pair.
            movieImage.SetAppTheme (CachedImage.LoadingPlaceholderProperty,
                FindResource ("movieStillPlaceholder_1"),
                FindResource ("movieStillPlaceholder_2"));
            movieImage.SetAppTheme (CachedImage.ErrorPlaceholderProperty,
                FindResource ("movieStillPlaceholder_1"),
                FindResource ("movieStillPlaceholder_2"));
            movieImage.SetBinding (CachedImage.SourceProperty, "ImageUrl");

            var imageTapGesture = new TapGestureRecognizer ();
            imageTapGesture.Tapped += root.OnMovieImageTapped;
            movieImage.GestureRecognizers.Add (imageTapGesture);
            imageContainer.Children.Add (movieImage);

            var trailerOverlay = new Image
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                WidthRequest = 50,
                Source = "icon_play_overlay"
            };
            AbsoluteLayout.SetLayoutBounds (trailerOverlay, new Rect (0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags (trailerOverlay, AbsoluteLayoutFlags.All);
            // The overlay is decorative, so it stays out of the accessibility tree and only the
            // image's hint is read.
            AutomationProperties.SetIsInAccessibleTree (trailerOverlay, false);
            trailerOverlay.SetBinding (VisualElement.IsVisibleProperty, "ShowTrailerOverlay");

            var overlayTapGesture = new TapGestureRecognizer ();
            overlayTapGesture.SetBinding (TapGestureRecognizer.CommandProperty, "VideoCommand");
            trailerOverlay.GestureRecognizers.Add (overlayTapGesture);
            imageContainer.Children.Add (trailerOverlay);

            return imageContainer;
        }

        /// <summary>
        /// Looks up the view's own resources first, so a view-level key overrides the
        /// application-wide one.
        /// </summary>
        object FindResource (string key)
        {
            if (root.Resources.TryGetValue (key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws when the key is missing here too.
            return Application.Current.Resources[key];
        }
    }
}
