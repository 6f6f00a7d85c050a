/*
 * Hosts the seat-change web page for an existing ticket. Prepare copies the ticket's theater,
 * showtime, movie, start time and confirmation number from Parameters and builds the page URL from
 * them. For a logged-in customer, the URL also carries the customer id and token. When the page
 * stops, a ticket-updated message is sent for the confirmation number unless the swap was
 * cancelled. The browse and history commands close the page and switch the main tab.
 */
using Lanrovo.Framework.Enums.Mobile;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using System.Web;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ChangeSeatsViewModel : TalvabexWebViewModel<ChangeSeatsViewModel.Parameters>
    {
        private const string CHANGE_SEATS_URL = "ticketSeatMap/mobile";

        private int _theaterId;
        private int _showtimeId;
        private int _movieId;
        private DateTime _startTime;
        private long _confirmationNumber;
        private bool _seatSwapCanceled;
        public string ChangeSeatseUrl { get; protected set; }
        public override string WebViewUrl
        {
            get
            {
                return ChangeSeatseUrl;
            }
            set
            {
                ChangeSeatseUrl = value;
                RaisePropertyChanged(nameof(WebViewUrl));
                RaisePropertyChanged(nameof(WebViewHttpHeaders));
            }
        }

        public class Parameters
        {
            public int TheaterId { get; set; }
            public int ShowtimeId { get; set; }
            public int MovieId { get; set; }
            public DateTime StartTime { get; set; }
            public long ConfirmationNumber { get; set; }
        }
        public ChangeSeatsViewModel()
            : base()
        {
            _seatSwapCanceled = false;
            AutoTrackTealiumPageView = true;
        }

        public override void Prepare(ChangeSeatsViewModel.Parameters parameter)
        {
            // A null parameter leaves every field at its default, so the URL is built with zero
            // ids and a default start time.
            if (parameter != null)
            {
                _theaterId = parameter.TheaterId;
                _showtimeId = parameter.ShowtimeId;
                _movieId = parameter.MovieId;
                _startTime = parameter.StartTime;
                _confirmationNumber = parameter.ConfirmationNumber;
            }

            ChangeSeatseUrl = GetChangeSeatsUrl();
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(AnalyticsScreenNames.ChangeSeats);
        }

        public override void Stop()
        {
            base.Stop();

            // Only CancelSeatSwap sets this flag, so any other stop tells listeners that the
            // ticket may have changed.
            if (!_seatSwapCanceled)
                WeakReferenceMessenger.Default.Send(new TicketUpdatedMessage(_confirmationNumber));
        }

        public string GetChangeSeatsUrl()
        {
            if (Account.Instance.IsLoggedIn)
            {
                return GetChangeSeatsUrlForLoggedInUser(Account.Instance.Customer.Id, MobileApp.Instance.Platform);
            }
            else
            {
                return GetCommonWebTicketSelectorUrl(MobileApp.Instance.Platform);
            }
        }

        private string GetChangeSeatsUrlForLoggedInUser(int customerId, Platform platform)
        {
            string url = GetCommonWebTicketSelectorUrl(platform);

            // Credentials are appended only when the customer id is positive and a non-empty token
            // exists; otherwise the plain URL is returned unchanged.
            if (customerId > 0)
            {
                if (!string.IsNullOrEmpty(AuthenticatedServiceClient.Token?.Token))
                {
                    url += string.Format("&CustomerId={0}&Token={1}", customerId, AuthenticatedServiceClient.Token.Token.EscapeData());
                }
            }

            return url;
        }

        private string GetCommonWebTicketSelectorUrl(Platform platform)
        {
            // Placeholders are filled in order below. The start time uses the sortable
            // yyyy-MM-ddTHH:mm:ss pattern and the platform is sent as its enum number. The theme
            // is 1 for light and 2 otherwise, including when App.Current is null.
            string selectSeatsUrl = "{0}/TicketSeatMap/Mobile?TheaterId={1}&ShowtimeId={2}&LanrovoMovieId={3}&Showtime={4}&ConfirmationNumber={5}&PlatformId={6}&Theme={7}"; //MCM-8064 ticket purchase flow doubles seat swap fee

            return string.Format(
                selectSeatsUrl,
                GetAddress(),
                _theaterId,
                _showtimeId,
                _movieId,
                _startTime.ToString("s"),
                _confirmationNumber,
                (int)platform,
                App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2);
        }

        [RelayCommand]
        async Task BrowseMovies()
        {
            // Broadcasts ClosePageMessage to any recipients, switches the main tab to Movies, and
            // then closes this page.
            WeakReferenceMessenger.Default.Send(new ClosePageMessage());
            SetActiveTab(MainPageTab.Movies);
            await Close();
        }

        [RelayCommand]
        async Task TicketHistory()
        {
            WeakReferenceMessenger.Default.Send(new ClosePageMessage());
            SetActiveTab(MainPageTab.More);
            await Close();
        }

        [RelayCommand]
        async Task CancelSeatSwap()
        {
            // Set before Close so that Stop, if it runs during or after closing, skips the
            // ticket-updated message.
            _seatSwapCanceled = true;
            await Close();
        }

        public void TrackAnalytics(string action)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            // Logged-out users are reported with the literal CustomerId value Guest.
            if (Account.Instance.IsLoggedIn)
            {
                parameters.Add("CustomerId", Account.Instance.Customer.Id.ToString());
            }
            else
            {
                parameters.Add("CustomerId", "Guest");
            }

            parameters.Add("MovieId", _movieId.ToString());
            parameters.Add("ShowtimeId", _showtimeId.ToString());

            Analytics.MeasureEvent(AnalyticsCategory.ChangeSeat, parameters, false);
        }
    }
}
