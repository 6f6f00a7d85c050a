using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class MovieRewardsInfoPage : TalvabexWebViewPage<MovieRewardsInfoViewModel>, ITalvabexScrollableView
    {
        public MovieRewardsInfoPage()
        {
        }

        protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            base.OnWebViewNavigating(sender, e);

            // intercept sign in url
            if (ViewModel.IsSignInUrl(e.Url))
            {
                // Cancel first so the web view never loads the sign-in page; the app's
                // registration screen is shown instead.
                WebViewControl.CancelWebViewNavigation(e);
                ViewModel.ShowRegisterCommand.Execute(null);
                // Return so a sign-in URL is never also tested as a movie club sign-up URL.
                return;
            }

            // intercept movie club signup
            if (ViewModel.IsMovieClubSignupUrl(e.Url))
            {
                WebViewControl.CancelWebViewNavigation(e);
                ViewModel.ShowMovieClubSignupCommand.Execute(null);
            }
        }

        /// <summary>
        /// Lets a caller scroll the rewards page to the top through ITalvabexScrollableView.
        /// </summary>
        public void ScrollToTop()
        {
            WebViewControl.WebView.ScrollToTop();
        }
    }
}
