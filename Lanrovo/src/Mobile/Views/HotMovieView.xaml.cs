/*
 * Code-behind for a view typed to HotMovieViewModel through TalvabexContentView.
 */
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Maui;

namespace Lanrovo.Mobile.Views;

public partial class HotMovieView : TalvabexContentView<HotMovieViewModel>
{
	public HotMovieView()
	{
		// Loads the matching XAML markup; named elements are unset before this.
		InitializeComponent();
	}
}
