/*
 * Runs the checkout web view for one showtime. Prepare copies the movie, showtime and purchase URL
 * from the navigation parameters, and WebViewUrl reads and writes that URL. When the web flow
 * reaches its confirmation page, ShowConfirmation reads the email and confirmation number from the
 * redirect URL. It then opens the confirmation view and closes this one. TrackAnalytics sends a
 * purchase event tagged with the customer id, or "Guest", plus the movie and showtime ids.
 */
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class BuyTicketsPurchaseViewModel : TalvabexWebViewModel<BuyTicketsPurchaseViewModel.Parameters>
    {
        public BasicMovie Movie { get; protected set; }
        public BasicShowtime Showtime { get; protected set; }

        public string PurchaseUrl { get; protected set; }
        public override string WebViewUrl
        {
            get
            {
                return PurchaseUrl;
            }
            // The setter also raises WebViewHttpHeaders, so anything bound to the headers
            // refreshes together with the URL.
            set
            {
                PurchaseUrl = value;
                RaisePropertyChanged(nameof(WebViewUrl));
                RaisePropertyChanged(nameof(WebViewHttpHeaders));
            }
        }


        public BuyTicketsPurchaseViewModel()
        {
            ShowConfirmation = this.SetupAsyncCommand<string>(ShowConfirmationHandler, true, false);
            AutoTrackTealiumPageView = true;
        }

        public class Parameters
        {
            public BasicMovie Movie { get; set; }
            public BasicShowtime Showtime { get; set; }
            public string PurchaseUrl { get; set; }
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves Movie, Showtime and PurchaseUrl unset. PurchaseUrl is
            // assigned directly, so no change notification is raised here.
            if (parameter != null)
            {
                Movie = parameter.Movie;
                Showtime = parameter.Showtime;
                PurchaseUrl = parameter.PurchaseUrl;
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.BuyTicketsCheckout);
        }

        #region Commands
        public ICommand ShowConfirmation { get; protected set; }
        public async Task ShowConfirmationHandler(string confirmationRedirectUrl)
        {
            // The redirect must carry "email" and "cnum" query values, and cnum must parse as a
            // long or long.Parse throws.
            var queryParams = TalvabexWebViewModel.GetUrlQueryParams(confirmationRedirectUrl);

            var confirmationParams = new BuyTicketsConfirmationViewModel.Parameters
            {
                EmailId = queryParams["email"],
                ConfirmationId = long.Parse(queryParams["cnum"]),
                PurchaseCompletion = true
            };

            // The confirmation view is opened before this checkout view closes.
            await Navigate<BuyTicketsConfirmationViewModel, BuyTicketsConfirmationViewModel.Parameters>(confirmationParams, true);

            await Close();

        }
        #endregion
        public void TrackAnalytics(string action)
        {
            // No event is sent unless both Movie and Showtime were supplied through Prepare.
            if (Movie == null || Showtime == null)
                return;

            Dictionary<string, string> analyticsParams = new Dictionary<string, string>();

            if (Account.Instance.IsLoggedIn)
                analyticsParams.Add("CustomerId", Account.Instance.Customer.Id.ToString());
            else
                analyticsParams.Add("CustomerId", "Guest");

            analyticsParams.Add("MovieId", Movie?.LanrovoId.ToString());
            analyticsParams.Add("ShowtimeId", Showtime?.Id.ToString());

            Analytics.MeasureEvent(AnalyticsCategory.Purchase, analyticsParams, false);
        }
    }
}
