/*
 * Sizes a movie card's still image and title image from the screen width, shows a fixed
 * placeholder in both until bound, then, when a MovieViewModel becomes the binding context, picks
 * theme-matched placeholders and loads both images from it.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.Input;
using FFImageLoading.Transformations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views.DataTemplates;

public partial class SpotlightMoviInfoItemView : ContentView
{
	public SpotlightMoviInfoItemView()
	{
		InitializeComponent();
		// The still image is 40 narrower than the screen, while the title image uses the full
		// screen width.
		var screenWidth = App.Current.ScreenWidth - 40;
		MovieStillImage.ResizeKeepingAspectRatio(screenWidth, 1.7777777777777777);
		MovieTitleImage.ResizeKeepingAspectRatio(App.Current.ScreenWidth, 1.7777777777777777);
		// The card's height is the two images' requested heights plus 20.
		HeightRequest = MovieStillImage.HeightRequest + MovieTitleImage.HeightRequest + 20;

		MovieStillImage.Source = App.Current.NamedResources.movieStillPlaceholder_1;
		MovieTitleImage.Source = App.Current.NamedResources.movieStillPlaceholder_1;
	}
	
	protected override void OnBindingContextChanged()
	{
		// Any other context, null included, leaves the images unchanged and returns before the
		// base call.
		if (BindingContext is not MovieViewModel temp)
		{
			return;
		}

		// Light-themed spotlight movies get placeholder 1, others placeholder 2, for loading and
		// error on both images.
		MovieStillImage.LoadingPlaceholder = temp.Movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
		MovieStillImage.ErrorPlaceholder = temp.Movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
		MovieTitleImage.LoadingPlaceholder = temp.Movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
		MovieTitleImage.ErrorPlaceholder = temp.Movie.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
		MovieTitleImage.Source = temp.Movie.SpotlightedMovieForegroundImage;
		MovieStillImage.Source = temp.MovieStillSource;

		base.OnBindingContextChanged();
	}
}
