/*
 * Sizes a movie card so its still fills the screen width minus 40 at 16:9, with the poster
 * straddling the still's bottom edge.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class MovieInfoItemTemplate : ContentView
{
	public MovieInfoItemTemplate()
	{
		InitializeComponent();
		double stillWidth = App.Current.ScreenWidth - 40d;
		MovieStillImage.ResizeKeepingAspectRatio(stillWidth, 16d / 9d);
		// Raising the poster by half its height centres it on the still's lower edge; the other
		// half is added to HeightRequest below.
		double posterTop = MovieStillImage.HeightRequest - PosterImage.HeightRequest / 2d;
		PosterImage.Margin = new Thickness(15d, posterTop, 0d, 30d);
		double posterOverhang = PosterImage.HeightRequest / 2d;
		HeightRequest = MovieStillImage.HeightRequest + posterOverhang + 20d;
	}

	protected override void OnBindingContextChanged()
	{
		// Cleared first so a recycled view never keeps the previous movie's images.
		PosterImage.Source = null;
		MovieStillImage.Source = null;
		if (BindingContext is not MovieViewModel viewModel)
		{
			return;
		}
		PosterImage.Source = viewModel.Movie.HiResMoviePosterUrl;
		MovieStillImage.Source = viewModel.MovieStillSource;
		base.OnBindingContextChanged();
	}
}
