/*
 * Displays one promo as a tappable image. When a PromosViewModel is bound, the current promo's
 * image is shown and taps run its launch command. Every instance shares a width computed once from
 * the screen size, minus a fixed peek, at a 16:9 ratio.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class HomePagePromoAdItemTemplate : ContentView
{
    string _url;
    /// <summary>
    /// Static, so the first template's calculation is reused by every later instance.
    /// </summary>
    static double? imageRequestedWidth;
    static bool imagePeekSet = false;
    const double peekValue = 50;

    private PromosViewModel ViewModel;
    public HomePagePromoAdItemTemplate()
	{
		InitializeComponent();
        // Sizing runs before any binding context arrives, so it depends only on screen width.
        ResizeImageToIncludePeak();
    }

    #region Access to Touch events

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is PromosViewModel vm)
        {
            ViewModel = vm;
            _url = ViewModel.CurrentPromo.ButtonUrl;

            if (!string.IsNullOrWhiteSpace(ViewModel.CurrentPromo.ImageUrl))
            {
                MovieImage.Source = ViewModel.CurrentPromo.ImageUrl;
            }
            else
            {
                // A blank or whitespace image URL falls back to the image's own loading
                // placeholder.
                MovieImage.Source = MovieImage.LoadingPlaceholder;
            }
        }
    }

    /// <summary>
    /// Handles tapping the promo and launches it through the view model.
    /// </summary>
    /// <param name="sender">Tapped object</param>
    /// <param name="e">Framework Event object</param>
    private void OnPromoTapped(object sender, EventArgs e)
    {
        // Taps before a PromosViewModel is bound are ignored.
        if (ViewModel != null)
            ViewModel.LaunchPromoCommand.Execute(ViewModel.CurrentPromo);
    }

    #endregion


    void ResizeImageToIncludePeak()
    {
        // Runs only once, calculating for all movie stills
        if (!imagePeekSet)
        {
            // A 400-wide screen gives a requested width of 350, leaving 50 units free.
            imageRequestedWidth = App.Current.ScreenWidth - peekValue;
            imagePeekSet = true;
        }
        if (imageRequestedWidth != null)
        {
            MovieImage.ResizeKeepingAspectRatio((double)imageRequestedWidth, 16d / 9d);
        }
    }
}
