/*
 * Shows a popup page whose still image is sized to the page's width at a 16:9 ratio.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Extensions;
using Mopups.Pages;

namespace Lanrovo.Mobile.Views
{
    public partial class MovieInfoPopUpPage : PopupPage
    {
        public MovieInfoPopUpPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var maxWidth = Width;
            MovieStillImage.ResizeKeepingAspectRatio(maxWidth, 16d / 9d);
        }

        protected override void OnAppearingAnimationEnd()
        {
            var maxWidth = Width;
            // The same resize runs again once the opening animation ends, using Width as it is at
            // that point.
            MovieStillImage.ResizeKeepingAspectRatio(maxWidth, 16d / 9d);
            base.OnAppearingAnimationEnd();
        }
    }
}
