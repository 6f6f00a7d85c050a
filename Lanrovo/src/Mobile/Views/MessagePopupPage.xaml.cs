/*
 * Shows a message in a popup web view. Until the first navigating event arrives, navigations pass
 * through. After that, a link is cancelled, the popup is closed, and the URL goes to the
 * MessageDetailViewModel bound as context. Every event also resizes the web view.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Mopups.Pages;
using Mopups.Services;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    public partial class MessagePopupPage : PopupPage
    {
        /// <summary>
        /// Remains false until a navigating event has been handled. While it is false, navigations
        /// are not intercepted.
        /// </summary>
        bool _htmlLoaded;

        public MessagePopupPage()
        {
            InitializeComponent();

            // On Android the flag starts true, so even the first navigating event is intercepted.
            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                _htmlLoaded = true;
            }
        }

        private async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        public async void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (_htmlLoaded)
            {   
                if (!string.IsNullOrEmpty(e?.Url) && e.Url != "about:blank")
                {
                    if (BindingContext is MessageDetailViewModel vm)
                    {
                        // Set before the first await, because the async void handler returns to
                        // the web view at that point.
                        e.Cancel = true;

                        // The popup closes first, then navigation runs, then the click is
                        // reported.
                        await ClosePopup();
                        await vm.Navigate(e.Url);
                        await vm.MessageCTA_Clicked(e.Url);
                    }
                }
            }

            // Runs for every event, intercepted or not; when intercepted, only after the awaits
            // finish.
            messageDetailWebView.HeightRequest = messageDetailWebView.DesiredSize.Height;
            _htmlLoaded = true;
        }

        async Task ClosePopup()
        {
            await MopupService.Instance.PopAsync();
        }
    }
}
