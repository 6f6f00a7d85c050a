/*
 * Holds one showtime start time for a movie at a theater and turns it into display text: the start
 * time, an ID built from movie and time, seat status and the share of seats left. ShowBuyTickets
 * starts checkout. For a sellable showtime it re-verifies a logged-in user, records analytics and
 * Tealium events, builds the purchase URL with BuyTicketsUrlHelper and opens the purchase page as
 * a modal. It closes this view once that call returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums;
using Lanrovo.Mobile.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Services.Teal;
using System.Diagnostics;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class StartTimeViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private BasicMovie _movie;

        [ObservableProperty]
        protected BasicTheater _theater;

        [ObservableProperty]
        private string _printTypeName;

        [ObservableProperty]
        private BasicShowtime _showtime;

        [ObservableProperty]
        private System.Collections.Generic.List<AccessibilityAttribute> _accessibilityAttributes;

        public StartTimeViewModel()
        {

        }

        public StartTimeViewModel(BasicTheater theater, string printTypeName, BasicShowtime startTime, BasicMovie movie = null)
        {
            Movie = movie;
            Theater = theater;
            PrintTypeName = printTypeName;
            // IsVR comes from the movie's FlagVirtualReality and is false when no movie is given.
            // SeatStatus reads it to decide whether to show seat counts.
            startTime.IsVR = movie != null ? movie.FlagVirtualReality : false;
            Showtime = startTime;
        }

        public string EventStartTime
        {
            // "t" is the short time pattern of the current culture, for example "7:05 PM" under
            // en-US.
            get => Showtime.StartTime.ToString("t");
        }

        public string FormattedAutoID
        {
            get
            {
                if (Movie == null || Showtime == null)
                {
                    return "";
                }
                else
                {
                    // Joins the movie ID and the 24-hour time with no separator, for example ID
                    // "482" at 19:05 gives "4821905".
                    return $"{Movie.LanrovoId}{Showtime.StartTime.ToString("HHmm")}";
                }
            }
        }

        public string SeatStatus
        {
            get
            {
                // Sold out is checked first, so it wins over every other case, VR included, as
                // does a seat count of zero or below.
                if (Showtime.Status == Lanrovo.Framework.Enums.Showtime.StatusType.SoldOut || Showtime.SeatsAvailable < 1)
                {
                    return "Sold Out";
                }
                else if (!(Showtime.IsSellable(Theater)) && Showtime.IsVR)
                {
                    return "Past";
                }
                else if (Showtime.IsVR)
                {
                    return $"{Showtime.SeatsAvailable} Left";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public float PercentAvailable
        {
            // For example 30 seats left of 120 gives 0.25. It is 0 whenever the ticket can't be
            // sold.
            get => CanSellTicket ? ((float)Showtime.SeatsAvailable / (float)Showtime.TotalSeats) : 0f;
        }

        public bool CanSellTicket
        {
            get => Showtime.IsSellable(Theater) && Showtime.Status != Lanrovo.Framework.Enums.Showtime.StatusType.SoldOut ? true : false;
        }

        [RelayCommand]
        public async Task ShowBuyTickets()
        {

            try
            {

                // If the showtime isn't sellable, nothing happens apart from the finally block.
                if (Showtime.IsSellable(Theater))
                {
                    ShowProgress();
                    
                    var sw = new Stopwatch();
                    sw.Start();
                    
                    var purchaseStartEventInfo = new Dictionary<string, string>();
                    
                    if (Account.Instance.IsLoggedIn)
                    {
                        // The token is renewed before the user is asked to verify. On a failed
                        // check the progress indicator is dismissed and checkout stops.
                        await Lanrovo.Web.Umbraco.Mobile.ApiClients.AuthenticatedServiceClient.RenewToken();
                        if (!await ValidatedUser($"Verify with {Account.Instance.AuthType}", $"Verify your {Account.Instance.AuthTypeScanCaption} to continue with checkout."))
                        {
                            DismissProgress();
                            return;
                        }
                        purchaseStartEventInfo.Add("CustomerId", Account.Instance.Customer.Id.ToString());
                    }
                    else
                    {
                        // Guests skip verification and are logged as "Guest".
                        purchaseStartEventInfo.Add("CustomerId", "Guest");
                    }

                    purchaseStartEventInfo.Add("Purchase Started", "Purchase Started");
                    Analytics.MeasureEvent("Purchase", purchaseStartEventInfo);
                    
                    TealiumService.TrackShowtimeClick(Movie.LanrovoId, Movie.Title, Showtime.StartTime);

                    // Starts with an empty list of line items, so the URL carries only theater,
                    // movie, showtime and print type.
                    var buyTicketsUrlHelper = new BuyTicketsUrlHelper(Theater, Movie, Showtime, PrintTypeName, new List<BuyTicketsLineItemViewModel>());

                    var parameters = new BuyTicketsPurchaseViewModel.Parameters
                    {
                        Movie = Movie,
                        Showtime = Showtime,
                        PurchaseUrl = buyTicketsUrlHelper.GetPurchaseUrl(true)
                    };
                    
                    sw.Stop();
                    var elapsed = sw.Elapsed;
                    
                    await NavigateModal<BuyTicketsPurchaseViewModel, BuyTicketsPurchaseViewModel.Parameters>(parameters);

                    // Runs only after the modal navigation call has finished.
                    await Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The user sees no message, and the finally block still
                // hides the progress indicator.
                MobileApp.Instance?.LogException(ex);
            }
            finally
            {
                DismissProgress();
            }
        }
    }
}
