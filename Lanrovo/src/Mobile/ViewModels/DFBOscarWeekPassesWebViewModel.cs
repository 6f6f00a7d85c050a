/*
 * Shows a web page for the passes. Its URL is built in Prepare from the SpecialEventId passed on
 * navigation. When the page reports a finished purchase through ShowConfirmation with a redirect
 * URL, the email and confirmation number are read from its query string. The app then navigates to
 * the confirmation screen and closes this view.
 */
using System.Windows.Input;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public class DFBOscarWeekPassesWebViewModel : TalvabexWebViewModel<DFBOscarWeekPassesViewModel.Parameters>
    {
        public DFBOscarWeekPassesWebViewModel()
        {
            ShowConfirmation = this.SetupAsyncCommand<string>(ShowConfirmationHandler);
        }

        public string DigitalFestivalBadgesSeriesUrl { get; private set; }
        public override string WebViewUrl
        {
            get => DigitalFestivalBadgesSeriesUrl;
            // Both WebViewUrl and WebViewHttpHeaders are notified so bindings re-read them
            // together. Prepare writes the backing property directly and raises neither.
            set
            {
                DigitalFestivalBadgesSeriesUrl = value;
                RaisePropertyChanged(nameof(WebViewUrl));
                RaisePropertyChanged(nameof(WebViewHttpHeaders));
            }
        }

        public ICommand ShowConfirmation { get; }

        /// <summary>
        /// For a redirect ending in "?email=…&amp;cnum=1234", ConfirmationId becomes 1234. A cnum
        /// that is not a whole number makes long.Parse throw.
        /// </summary>
        public async Task ShowConfirmationHandler(string confirmationRedirectUrl)
        {
            var queryParams = GetUrlQueryParams(confirmationRedirectUrl);

            await Navigate<BuyTicketsConfirmationViewModel, BuyTicketsConfirmationViewModel.Parameters>(
                new BuyTicketsConfirmationViewModel.Parameters
                {
                    EmailId = queryParams["email"],
                    ConfirmationId = long.Parse(queryParams["cnum"]),
                    PurchaseCompletion = true
                });
            // Runs only after the navigation to the confirmation screen has completed.
            await Close();
        }

        public override void Prepare(DFBOscarWeekPassesViewModel.Parameters parameters)
        {
            // With null parameters the URL stays unset.
            if (parameters != null)
                DigitalFestivalBadgesSeriesUrl = DFBOscarWeekUrlHelper.GetDFBOscarsMovieUrl(parameters);
        }
    }
}
