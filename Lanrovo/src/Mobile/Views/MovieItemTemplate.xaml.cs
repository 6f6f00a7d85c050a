/*
 * Builds a movie item view whose poster image shows one shared placeholder while loading and on
 * failure.
 */
using FFImageLoading.Maui;

namespace Lanrovo.Mobile.Views
{
	public partial class MovieItemTemplate : ContentView
	{
		public MovieItemTemplate()
		{
			InitializeComponent();
			TitleLabel.AutomationId = "MoviePoster";
			// This must come after InitializeComponent, which creates MoviePoster from the XAML.
			MoviePoster.LoadingPlaceholder = (ImageSource)App.Current.NamedResources.posterPlaceholder;
			MoviePoster.ErrorPlaceholder = (ImageSource)App.Current.NamedResources.posterPlaceholder;
		}
	}
}
