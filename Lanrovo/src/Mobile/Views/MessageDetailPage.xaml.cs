/*
 * Code-behind for a message detail page whose view model comes from its base page type; it passes
 * link navigations from the page's web view on to that view model.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    public partial class MessageDetailPage : TalvabexContentPage<MessageDetailViewModel>
    {
        public MessageDetailPage()
        {
            InitializeComponent();
        }


        public void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Null events, empty URLs and about:blank are ignored, and the web view's own
            // navigation is never cancelled here.
            if (!string.IsNullOrEmpty(e?.Url) && e.Url != "about:blank")
            {
                ViewModel.Navigate(e.Url);
            }
        }
    }
}
