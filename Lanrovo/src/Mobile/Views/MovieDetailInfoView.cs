/*
 * Builds the movie detail layout in code and returns it as one vertical column. The method creates
 * each control and binds its text, image source, item source or visibility to named properties of
 * the binding context. It then stacks the controls in a fixed order. Each section's visibility
 * flag comes from the view model, so the view model decides which parts appear. Three of the
 * controls are kept in members rather than locals, so other code in the class can reach them after
 * the method returns.
 */
#pragma warning disable CS0105
#pragma warning disable IDE0005
#pragma warning restore CS0105
namespace Lanrovo.Mobile.Views
{
    /// <summary>
    /// A control that displays the following information about a movie:
    /// - Movie Poster
    /// - Title
    /// - Genre and Release date
    /// - Carousel of Images and Trailers
    /// - Synopsis
    /// - Cast Members
    /// - Brief description of how the VR Experience Works
    /// </summary>
    public partial class MovieDetailInfoView : global::Lanrovo.Mobile.Views.TalvabexContentView<global::Lanrovo.Mobile.ViewModels.MovieDetailInfoViewModel>
    {
        /// <summary>
        /// Each call makes a new set of controls. Calling it again replaces the three stored
        /// members with new instances, and the earlier instances are no longer held by those
        /// members.
        /// </summary>
        private global::Microsoft.Maui.Controls.View BuildMovieInfoContent()
        {
            var imagesCarousel = new global::Microsoft.Maui.Controls.CarouselView();
            // Binding paths are plain strings resolved against the binding context at runtime. A
            // misspelt or renamed property is not caught at compile time, and the control just
            // stays empty.
            imagesCarousel.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, "MovieImagesWithTrailersList");

            var carouselIndicators = new global::Microsoft.Maui.Controls.IndicatorView();
            carouselIndicators.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "ShowCarouselIndicators");
            // Linking the indicator to the carousel lets its dots follow the carousel's item count
            // and current position. Its visibility is bound separately, so the view model can hide
            // the dots without breaking the link.
            imagesCarousel.IndicatorView = carouselIndicators;

            var moviePoster = new global::Microsoft.Maui.Controls.Image();
            moviePoster.SetBinding(global::Microsoft.Maui.Controls.Image.SourceProperty, "Movie.HiResMoviePosterUrl");

            // Stored in a member, not a local, so this label stays reachable after the method
            // returns.
            MovieTitle = new global::Microsoft.Maui.Controls.Label();
            MovieTitle.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "MovieTitle");

            var runtimeStack = new global::Microsoft.Maui.Controls.HorizontalStackLayout();
            // The row has its own flag as well as each label's flag. If IsRuntimeStackVisible is
            // false, the row and both labels are hidden even when IsRatingVisible or
            // IsRuntimeVisible is true.
            runtimeStack.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsRuntimeStackVisible");

            var ratingLabel = new global::Microsoft.Maui.Controls.Label();
            ratingLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsRatingVisible");
            ratingLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "MpaaRating");
            runtimeStack.Children.Add(ratingLabel);

            var runtimeLabel = new global::Microsoft.Maui.Controls.Label();
            runtimeLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsRuntimeVisible");
            runtimeLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "RunTime");
            runtimeStack.Children.Add(runtimeLabel);

            VRSubTitle = new global::Lanrovo.Mobile.CustomElements.ThemeLabel();
            VRSubTitle.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "VRSubTitle");

            var synopsisLabel = new global::Microsoft.Maui.Controls.Label();
            synopsisLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsSynopsisVisible");
            synopsisLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "Synopsis");

            var castHeader = new global::Microsoft.Maui.Controls.Label();
            // The header, list and divider all bind to IsCastVisible, so the cast section appears
            // or disappears as one. When the flag is false, all three are hidden and take no space
            // in the vertical stack.
            castHeader.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsCastVisible");

            var castList = new global::Microsoft.Maui.Controls.CollectionView();
            castList.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsCastVisible");
            castList.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, "Movie.CastMembers");
            // DataTemplate calls LoadCastMemberTemplate to build a new view for each item in
            // Movie.CastMembers.
            castList.ItemTemplate = new global::Microsoft.Maui.Controls.DataTemplate(LoadCastMemberTemplate);

            var castDivider = new global::Microsoft.Maui.Controls.BoxView();
            castDivider.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsCastVisible");

            var releaseDateHeader = new global::Microsoft.Maui.Controls.Label();
            // The release date header and value share one flag, and so do the genre header and
            // value. A header therefore never shows without its value.
            releaseDateHeader.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "MovieReleaseDateIsVisible");

            var releaseDateLabel = new global::Microsoft.Maui.Controls.Label();
            releaseDateLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "MovieReleaseDateIsVisible");
            releaseDateLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "MovieReleaseDate");

            var genreHeader = new global::Microsoft.Maui.Controls.Label();
            genreHeader.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "MovieGenreIsVisible");

            var genreLabel = new global::Microsoft.Maui.Controls.Label();
            genreLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "MovieGenreIsVisible");
            genreLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "Genres");

            var vrHowItWorksHeader = new global::Microsoft.Maui.Controls.Label();
            vrHowItWorksHeader.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsVRHowItWorksVisible");

            VRHowDoesItWorksDesc = new global::Microsoft.Maui.Controls.Label();
            VRHowDoesItWorksDesc.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "IsVRHowItWorksVisible");
            VRHowDoesItWorksDesc.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "VRHowDoesItWorksDesc");

            // The order of the Add calls sets the top-to-bottom order on screen. The indicator
            // must be added here as its own child, because assigning it to the carousel does not
            // place it in the layout.
            var content = new global::Microsoft.Maui.Controls.VerticalStackLayout();
            content.Children.Add(imagesCarousel);
            content.Children.Add(carouselIndicators);
            content.Children.Add(moviePoster);
            content.Children.Add(MovieTitle);
            content.Children.Add(runtimeStack);
            content.Children.Add(VRSubTitle);
            content.Children.Add(synopsisLabel);
            content.Children.Add(castHeader);
            content.Children.Add(castList);
            content.Children.Add(castDivider);
            content.Children.Add(releaseDateHeader);
            content.Children.Add(releaseDateLabel);
            content.Children.Add(genreHeader);
            content.Children.Add(genreLabel);
            content.Children.Add(vrHowItWorksHeader);
            content.Children.Add(VRHowDoesItWorksDesc);
            return content;
        }
    }
}
