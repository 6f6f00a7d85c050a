/*
 * A ContentView whose content is defined entirely in its paired XAML file.
 */
using Maui.Skeleton;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FeaturedMoviesLoadingPlaceholderView : ContentView
{
	public FeaturedMoviesLoadingPlaceholderView()
	{
		// Builds the XAML-declared elements, which don't exist before this call.
		InitializeComponent();
	}
}
