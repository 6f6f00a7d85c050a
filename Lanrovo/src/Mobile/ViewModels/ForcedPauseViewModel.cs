/*
 * Shows a courtesy message for a forced membership pause as styled HTML in a web view. It offers
 * delay-billing and resume actions that forward to the commands of the owning
 * SubscriptionsMainViewModel. The message is copied from that view model at construction. LoadData
 * wraps it with theme colours and fonts and publishes HtmlSource, either right away when autoLoad
 * is true or when a caller invokes it. ContentOnly hides both actions so only the message shows.
 */
using System.Windows.Input;
using Lanrovo.Mobile.Extensions;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.ViewModels
{
    public class ForcedPauseViewModel : TalvabexViewModel
    {
        private string _htmlContent;
        private HtmlWebViewSource _htmlSource;

        public ForcedPauseViewModel(SubscriptionsMainViewModel subscriptionsMainVM, bool contentOnly = false, bool autoLoad = false)
        {
            SubscriptionsMainVM = subscriptionsMainVM;
            // A snapshot taken at construction; later changes to CourtesyActiveMessage are not
            // seen.
            HtmlContent = subscriptionsMainVM?.CourtesyActiveMessage;
            ContentOnly = contentOnly;

            LearnMoreCommand = SetupAsyncCommand(LearnMore);
            DelayBillingCommand = SetupCommand(DelayBilling);
            ResumeMembershipCommand = SetupCommand(ResumeMembership);

            if (autoLoad)
            {
                LoadData();
            }
        }

        public bool ContentOnly { get; set; }
        public string HtmlContent
        {
            get
            {
                return _htmlContent;
            }
            set
            {
                _htmlContent = value;
                // Setting HtmlContent does not rebuild HtmlSource; LoadData must run again for the
                // web view to change.
                RaisePropertyChanged(nameof(HtmlContent));
            }
        }

        public HtmlWebViewSource HtmlSource
        {
            get
            {
                return _htmlSource;
            }
            private set
            {
                _htmlSource = value;
                RaisePropertyChanged(nameof(HtmlSource));
            }
        }

        public SubscriptionsMainViewModel SubscriptionsMainVM { get; set; }


        public bool ShowDelayBilling
        {
            // Hidden in content-only mode and when there is no main view model; otherwise the main
            // view model decides.
            get => ContentOnly ? false : (SubscriptionsMainVM?.CanDelayBilling ?? false);
        }

        public bool ShowResume
        {
            get => (ContentOnly) ? false : (CanResume);
        }

        public bool CanResume
        {
            // Both conditions must hold: the account status must allow resuming, and the main view
            // model must report a delay-billing period. A null main view model gives false.
            get => Account.Instance.CustomerAcctStatus.CanResume && (SubscriptionsMainVM?.IsInDelayBillingPeriod ?? false);
        }

        public void LoadData()
        {
            try
            {
                IsBusy = true;
                IsInitialized = false;

                // Colours are taken without alpha so they fit CSS hex notation.
                var htmlFontColor = App.Current.NamedResources.bodyTextColor.GetHexValueNoAlpha();
                var htmlBackgroundColor = App.Current.NamedResources.cardBackgroundColor.GetHexValueNoAlpha();

                // Doubled braces emit literal CSS braces inside the interpolated string.
                // HtmlContent is placed into the body as raw markup.
                string bodyStyle = $"<style>body{{color:{htmlFontColor}; font-family: 'Roboto', '-apple-system','HelveticaNeue', 'sans-serif'; " +
                $" background-color:{htmlBackgroundColor}}}</style>" +
                $"<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><body>{HtmlContent}</body>";

                HtmlSource = new HtmlWebViewSource()
                {
                    Html = bodyStyle,
                };

                // Reached only if building succeeds; after an exception IsInitialized stays false
                // and HtmlSource keeps its previous value.
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand LearnMoreCommand { get; }
        private async Task LearnMore()
        {
            await Navigate("https://www.theatres.example/covid-19-update");
        }

        public ICommand DelayBillingCommand { get; }
        private void DelayBilling()
        {
            // Does nothing when there is no main view model; the shared command runs with a null
            // parameter.
            SubscriptionsMainVM?.DelayBillingCommand.Execute(null);
        }

        public ICommand ResumeMembershipCommand { get; }
        private void ResumeMembership()
        {
            SubscriptionsMainVM?.ResumeMembershipCommand.Execute(null);
        }
    }
}
