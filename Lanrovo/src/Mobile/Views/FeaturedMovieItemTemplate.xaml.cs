/*
 * Shows a featured movie item, choosing poster placeholders by the app's selected theme and
 * copying a BasicMovieViewModel binding context into its typed ViewModel.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class FeaturedMovieItemTemplate : TalvabexContentView<BasicMovieViewModel>
{
    public FeaturedMovieItemTemplate()
	{
		InitializeComponent();
		// Dark theme gets posterPlaceholder_1 and any other theme posterPlaceholder_2, read once
		// when the view is built.
		MovieImage.LoadingPlaceholder = (Microsoft.Maui.Controls.ImageSource)(App.Current.SelectedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? App.Current.NamedResources.posterPlaceholder_1 : App.Current.NamedResources.posterPlaceholder_2);
		MovieImage.ErrorPlaceholder = (Microsoft.Maui.Controls.ImageSource)(App.Current.SelectedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? App.Current.NamedResources.posterPlaceholder_1 : App.Current.NamedResources.posterPlaceholder_2);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Any other context type leaves the previous ViewModel unchanged.
        if(BindingContext is BasicMovieViewModel)
            ViewModel = (BasicMovieViewModel)BindingContext;
    }
}
