/*
 * Code-behind for a view typed to FeaturedMoviesViewModel through its generic base.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class FeaturedMoviesView : TalvabexContentView<FeaturedMoviesViewModel>
{
	public FeaturedMoviesView()
	{
		// Builds the controls declared in the paired XAML markup.
		InitializeComponent();
	}
}
