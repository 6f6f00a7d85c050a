/*
 * Hosts the tier progress web content as a page. After each navigation the base handling runs
 * first, and the URL is handed on only when loading succeeded.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class MovieRewardsTierProgressWebPage : TalvabexWebViewPage<MovieRewardsTierProgressWebViewModel>
    {
        public MovieRewardsTierProgressWebPage()
        {
        }

        protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            base.OnWebViewNavigated(sender, e);
            // Failed or cancelled navigations never reach ProcessUrl.
            if (e.Result == WebNavigationResult.Success)
            {
                ProcessUrl(e.Url);
            }
        }

        private void ProcessUrl(string url)
        {
        }
    }
}
