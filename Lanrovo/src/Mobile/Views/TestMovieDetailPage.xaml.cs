/*
 * Builds the page from its markup, then sets the image carousel's height from the screen width.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestMovieDetailPage : TalvabexContentPage<TestMovieDetailViewModel>
{
    public TestMovieDetailPage()
    {
        InitializeComponent();
        // A screen width of 390 gives a height of about 219.
        var height = App.Current.ScreenWidth / 1.78;
        // This runs after InitializeComponent, because the carousel is created from the markup
        // there.
        this.ImagesCarousel.HeightRequest = height;
    }
}
