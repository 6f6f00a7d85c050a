/*
 * Shows a progress indicator while the web view navigates and reports failed loads to the view
 * model. Timeout, failure and cancel results are packaged with a fixed message, the URL and the
 * platform name, then passed to the view model's error command. Exceptions during this handling
 * are logged, not thrown, and progress is dismissed on every exit.
 */
using System;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace Lanrovo.Mobile.Views
{
    public class AboutDetailPage : TalvabexWebViewPage<AboutDetailViewModel>
    {
        private const string ErrorMessage = "The page could not be loaded. Please try again.";

        public AboutDetailPage()
        {
        }

        protected override void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            base.OnWebViewNavigating(sender, e);

            ViewModel.ShowProgress();
        }

        protected override void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Null event args end handling early, but the finally block still dismisses the
                // progress indicator.
                if (e == null)
                    return;

                base.OnWebViewNavigated(sender, e);

                switch (e.Result)
                {
                    case WebNavigationResult.Timeout:
                    case WebNavigationResult.Failure:
                    case WebNavigationResult.Cancel:
                    {
                        var errorArgs = new TalvabexWebViewErrorEventArgs(0xDEAD,
                            ErrorMessage,
                            e.Url,
                            MobileApp.Instance?.Platform.ToString(),
                            new Exception(ErrorMessage));
                        // If there is no view model or no command, the error is not reported.
                        ViewModel?.OnWebViewErrorCommand?.Execute(errorArgs);
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                MobileApp.Instance?.LogException(exception);
            }
            finally
            {
                ViewModel?.DismissProgress();
            }
        }
    }
}
