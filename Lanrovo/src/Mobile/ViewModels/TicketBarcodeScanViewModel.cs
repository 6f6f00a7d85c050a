/*
 * Builds the list of scannable items for a modal barcode page (movie and concession tickets, an
 * optional loyalty QR code, coupons and gift cards) and chooses which item the view scrolls to
 * first. Prepare stores the navigation parameter, and Initialize then runs SetupViewModel.
 * SetupViewModel either organizes the showtime view models passed in or fetches confirmations
 * around the showtime date through GetTickets. It then wraps every item in a ViewModelForLookup so
 * GetIndex can find the selected one by key. Brightness is raised on appearing and on resume, and
 * restored on sleep or on Stop unless held. The messenger registrations made in the constructor
 * last until Stop, and a TicketUpdatedMessage refetches one confirmation and swaps the matching
 * movie tickets in place.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Utilities;
using System.Linq;

namespace Lanrovo.Mobile.ViewModels;

public partial class TicketBarcodeScanViewModel : TalvabexViewModel<TicketBarcodeScanViewModel.Parameter>
{
    /// <summary>
    /// Every use goes through a null-conditional call, so a null service just skips the brightness
    /// changes.
    /// </summary>
    private readonly IDeviceBrightnessService _deviceBrightnessService;

    /// <summary>
    /// Tells whether the user closed the modal page.
    /// </summary>
    public bool ClosedByUser { get; set; }

    /// <summary>
    /// Set only by Prepare with a non-null argument; while it is null, SetupViewModel only toggles
    /// IsBusy and builds nothing.
    /// </summary>
    private Parameter _parameters;

    /// <summary>
    /// Copied from the parameter during setup and read only by Stop; the OnSleep handler restores
    /// brightness whatever this holds.
    /// </summary>
    private bool _holdScreenBrightness;

    /// <summary>
    /// Holds mixed item types in display order. SetupViewModel replaces the whole collection, and
    /// UpdateTicketConfirmation swaps single entries by index.
    /// </summary>
    [ObservableProperty] private ObservableRangeCollection<TalvabexViewModel> _tickets;

    /// <summary>
    /// Set to false before a ticket update and back to true after it, so the view sees a change
    /// each time an update finishes.
    /// </summary>
    [ObservableProperty] private bool _resetSource;

    /// <summary>
    /// Index into Tickets, set from GetIndex after setup and, on iOS, put back after a ticket
    /// update.
    /// </summary>
    [ObservableProperty] private int _scrollToIndex;

    /// <summary>
    /// True only when there is more than one item to swipe between.
    /// </summary>
    [ObservableProperty] private bool _allowScrolling;

    private readonly ICustomerClient _customerClient;

    [RelayCommand]
    private async Task CloseModal()
    {
        // Set before awaiting Close so the flag is already true while the page closes;
        // SetupViewModel sets it back to false.
        ClosedByUser = true;
        await Close();
    }

    public override void OnAppearing()
    {
        base.OnAppearing();

        // Set screen to full brightness to make it for easier to scan
        _deviceBrightnessService?.SetBrightness(1f);
    }

    public override void Stop()
    {
        // Base stop runs first, then brightness is handled, then the messenger registrations are
        // dropped.
        base.Stop();

        // Restore the original brightness unless asked to hold it
        if (!_holdScreenBrightness)
        {
            _deviceBrightnessService?.RestoreBrightness();
        }

        // Removes all three constructor registrations so ticket, close and lifecycle messages sent
        // after Stop no longer reach this instance.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    public TicketBarcodeScanViewModel(IDeviceBrightnessService deviceBrightnessService,
        ICustomerClient customerClient)
    {
        // The collection starts empty and thread safe, so bindings have something to read before
        // Initialize replaces it.
        Tickets = [];

        MakeThreadSafe(Tickets);
        _deviceBrightnessService = deviceBrightnessService;
        _customerClient = customerClient;

        // The handlers are registered at construction rather than on appearing, so messages are
        // handled from then until Stop.
        WeakReferenceMessenger.Default.Register<TicketUpdatedMessage>(this, OnTicketUpdated);

        WeakReferenceMessenger.Default.Register<ClosePageMessage>(this, OnClosePageMessage);

        // Register as subscriber
        WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
    }

    public override void Prepare(Parameter parameter)
    {
        // A null parameter keeps whatever an earlier Prepare stored.
        if (parameter is not null)
        {
            _parameters = parameter;
        }
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        // Setup runs only after base initialization has completed.
        await SetupViewModel();
    }

    protected void OnAppLifeCycleEvent(object r, AppLifeCycleEventMessage message)
    {
        try
        {
            var eventThatHappened = message.EventThatHappened;

            switch (eventThatHappened)
            {
                // Resume and sleep mirror OnAppearing and Stop for the time the app is in the
                // background; any other event is ignored.
                case AppLifeCycleEvent.OnResume:
                    // Set screen to full brightness to make it for easier to scan
                    _deviceBrightnessService?.SetBrightness(1f);
                    break;
                case AppLifeCycleEvent.OnSleep:
                    _deviceBrightnessService?.RestoreBrightness();
                    break;
            }
        }
        catch (Exception ex)
        {
            // Logged rather than rethrown because this runs inside a messenger callback.
            MobileApp.Instance.LogException(ex);
        }
    }

    private async Task SetupViewModel()
    {
        // The catch below does not rethrow, so IsBusy is cleared even when setup fails.
        IsBusy = true;
        List<TicketViewModel> ticketViewModels = [];
        List<ViewModelForLookup> allViewModels = [];
        ClosedByUser = false;

        try
        {
            if (_parameters != null)
            {
                // Null lists become empty ones, so the Count checks and ForEach calls below cannot
                // hit null.
                _parameters.ConfirmationShowtimeMiniViewModels ??= [];
                _parameters.TicketConfirmationMinis ??= [];
                _parameters.ConcessionConfirmationMiniViewModels ??= [];
                _parameters.GiftCards ??= [];
                _parameters.CouponMinis ??= [];

                _holdScreenBrightness = _parameters.HoldScreenBrightness;

                // Showtime view models passed in take precedence, and a fetch by date happens only
                // when there are none. With neither, ticketViewModels stays empty and only
                // loyalty, coupon and gift card items appear.
                if (_parameters.ConfirmationShowtimeMiniViewModels.Count > 0)
                {
                    ticketViewModels =
                        OrganizeTickets(_parameters.ConfirmationShowtimeMiniViewModels, _parameters.ConcessionConfirmationMiniViewModels);
                }
                else if (_parameters.ShowtimeDate != null)
                {
                    ticketViewModels = await GetTickets(_parameters.ShowtimeDate.Value, _parameters.ShowTimeId,
                        _parameters.ConfirmationNumber, _parameters.SelectedTicketType);
                }

                // The loyalty entry is added first, so it takes index 0 and shifts every later
                // index by one.
                if (_parameters.AddLoyaltyMemberInfo)
                {
                    LoyaltyQRCodeViewModel loyaltyQrCodeViewModel = new LoyaltyQRCodeViewModel();

                    allViewModels.Add(new ViewModelForLookup()
                    {
                        TalvabexViewModel = loyaltyQrCodeViewModel,
                        Key = loyaltyQrCodeViewModel.LoyaltyID
                    });
                }

                // Lookup order is loyalty, tickets, coupons, then gift cards, and Tickets keeps
                // this order, so GetIndex results match view positions. Tickets are keyed by their
                // confirmation number as text.
                ticketViewModels.ForEach(ticket =>
                {
                    allViewModels.Add(new ViewModelForLookup()
                    {
                        TalvabexViewModel = ticket,
                        Key = ticket.ConfirmationNumber.ToString()
                    });
                });

                _parameters.CouponMinis.ForEach(coupon =>
                {
                    allViewModels.Add(new ViewModelForLookup()
                    {
                        TalvabexViewModel = coupon,
                        Key = coupon.OnlineCode
                    });
                });

                // Each gift card gets its own detail view model, which is prepared before its
                // GiftCardNumber is read as the key.
                foreach (var giftCard in _parameters.GiftCards)
                {
                    var vm = new GiftCardDetailViewModel();
                    vm.Prepare(new GiftCardDetailViewModel.Parameters()
                    {
                        GiftCard = giftCard
                    });

                    allViewModels.Add(new ViewModelForLookup()
                    {
                        TalvabexViewModel = vm,
                        Key = vm.GiftCardNumber
                    });
                }

                // Stays empty for the Member type, which makes GetIndex return 0.
                var searchKey = string.Empty;

                switch (_parameters.SelectedTicketType)
                {
                    case TicketType.MovieTicket:
                    case TicketType.ConcessionTicket:
                    case TicketType.SIATTicket:
                        searchKey = _parameters.ConfirmationNumber.ToString();
                        break;
                    case TicketType.Coupon:
                        searchKey = _parameters.CouponNumber;
                        break;
                    case TicketType.GiftCard:
                        searchKey = _parameters.GiftCardNumber;
                        break;
                }

                // A new collection replaces the old one instead of being filled, so MakeThreadSafe
                // has to be applied to it again.
                Tickets = new ObservableRangeCollection<TalvabexViewModel>(allViewModels.Select(x => x.TalvabexViewModel).ToList());
                MakeThreadSafe(Tickets);
                AllowScrolling = Tickets.Count > 1;
                // Example: a loyalty entry plus tickets with confirmations 500 and 501, and
                // MovieTicket 501 selected: 501 matches at index 2, so the view scrolls to the
                // third item.
                ScrollToIndex = GetIndex(allViewModels, searchKey, _parameters.SelectedTicketType);
            }
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }

        IsBusy = false;
    }

    private int GetIndex(List<ViewModelForLookup> viewModels, string lookupKey, TicketType ticketType)
    {
        if (string.IsNullOrWhiteSpace(lookupKey))
        {
            // If we don't have a lookup key, we scroll to the beginning
            return 0;
        }

        // Case-insensitive, first match wins; FindIndex gives -1 when no key matches.
        var index = viewModels.FindIndex(vm => string.Equals(vm.Key, lookupKey, StringComparison.OrdinalIgnoreCase));

        switch (ticketType)
        {
            // This relies on OrganizeTickets placing a concession ticket right after its movie
            // ticket. Example: the movie ticket with the searched confirmation sits at 1 and its
            // concession ticket at 2, so 2 is returned; no match gives -1 + 1 = 0.
            case TicketType.ConcessionTicket:
                //Scroll past the Ticket Confirmation for Concessions
                return index += 1;
            default:
                return index;
        }
    }

    private async Task<List<TicketViewModel>> GetTickets(DateTime showtimeDate, int showTimeId, long confirmationNumber,
        TicketType ticketType)
    {
        // By default the window is one day either side of the showtime.
        var startCutOff = showtimeDate.AddDays(-1);
        var endCutOff = showtimeDate.AddDays(1);

        var ticketConfirmationMinis = new List<TicketConfirmationMini>();
        var concessionConfirmationMinis = new List<ConcessionConfirmationMini>();
        var concessionTikets = new List<ConcessionConfirmationMiniViewModel>();
        var confirmationShowtimeMiniViewModels = new List<ConfirmationShowtimeMiniViewModel>();

        // For a showtime today, the window runs from an hour ago until 05:59:59 the next morning.
        // Example: at 20:00, it runs from 19:00 today to 05:59:59 tomorrow.
        if (showtimeDate.Date.CompareTo(DateTime.Today) == 0)
        {
            startCutOff = DateTime.Now.AddMinutes(-60);
            endCutOff = DateTime.Now.Date.AddDays(1).AddHours(5).AddMinutes(59).AddSeconds(59);
        }

        var response =
            await Account.Instance.GetConfirmationMinis(startCutOff, endCutOff, true);

        // Refunded confirmations are removed before any filtering.
        ticketConfirmationMinis = response.TicketConfirmationMinis.ExcludeRefunds();
        concessionConfirmationMinis = response.ConcessionConfirmationMinis.ExcludeRefunds();

        // For today, every ticket confirmation in the window becomes a showtime view model. For
        // other days, only the MovieTicket and SIATTicket types pick one confirmation, and any
        // other type leaves the showtime list empty. Concessions are filtered to the showtime in
        // both branches.
        if (showtimeDate.Date.CompareTo(DateTime.Today) == 0)
        {
            concessionTikets = concessionConfirmationMinis.Where(c => c.ShowTimeId == showTimeId)
                .ToList().ToConcessionConfirmationMiniViewModels(startCutOff, endCutOff);
            confirmationShowtimeMiniViewModels = ticketConfirmationMinis.ToShowtimeMiniViewModels(startCutOff,
                endCutOff);
        }
        else
        {
            concessionTikets = concessionConfirmationMinis.Where(c => c.ShowTimeId == showTimeId)
                .ToList().ToConcessionConfirmationMiniViewModels(startCutOff, endCutOff);

            // Matches the exact confirmation number that was passed in.
            var ticketMini = ticketConfirmationMinis.FirstOrDefault(tc => tc.Confirmation == confirmationNumber);

            if (ticketType == TicketType.MovieTicket)
            {
                confirmationShowtimeMiniViewModels = ticketMini.ToShowtimeMiniViewModels();
            }
            else if (ticketType == TicketType.SIATTicket)
            {
                var lst = new List<TicketConfirmationMini>();
                // Collects every confirmation that holds a showtime with the given id, but only
                // the first one is converted below.
                foreach (var confirmation in ticketConfirmationMinis)
                {
                    if (confirmation.ShowtimeMinis.Exists(s=> s.ShowTimeId == showTimeId))
                    {
                        lst.Add(confirmation);
                    }
                }

                confirmationShowtimeMiniViewModels = lst.FirstOrDefault().ToShowtimeMiniViewModels();
            }
        }

        return OrganizeTickets(confirmationShowtimeMiniViewModels, concessionTikets);
    }

    private List<TicketViewModel> OrganizeTickets(
        List<ConfirmationShowtimeMiniViewModel> confirmationShowtimeMiniViewModels,
        List<ConcessionConfirmationMiniViewModel> SIATOrders)
    {
        var allTickets = new List<TicketViewModel>();

        // Null and empty both count as having no SIAT orders.
        var hasSIATOrders = SIATOrders != null && SIATOrders.Count > 0;
        var addedSIATOrders = new List<ConcessionConfirmationMiniViewModel>();

        if (confirmationShowtimeMiniViewModels != null)
        {
            // For each ticket the order is: the ticket itself, then its own concession ticket if
            // it has concessions, then the SIAT orders for the same showtime that were not added
            // yet.
            foreach (var confirmationShowtimeMiniViewModel in confirmationShowtimeMiniViewModels.ToTicketViewModels())
            {
                allTickets.Add(confirmationShowtimeMiniViewModel);

                if (confirmationShowtimeMiniViewModel.ConfirmationShowtimeMiniViewModel.HasConcessions)
                {
                    allTickets.Add(confirmationShowtimeMiniViewModel.ConfirmationShowtimeMiniViewModel
                        .ToConcessionTicketViewModel());
                }

                if (hasSIATOrders)
                {
                    var siatOrdersToAdd = SIATOrders
                        .Where(x => x.ShowTimeId == confirmationShowtimeMiniViewModel.ConfirmationShowtimeMiniViewModel
                            .ShowTimeId).ToList();

                    if (siatOrdersToAdd != null && siatOrdersToAdd.Count > 0)
                    {
                        //check if SIAT order has already been added for this showtime before displaying
                        siatOrdersToAdd.RemoveAll(dupe => addedSIATOrders.Exists(siat =>
                            siat.Confirmation == dupe.Confirmation && siat.ShowTimeId == dupe.ShowTimeId));

                        if (siatOrdersToAdd != null && siatOrdersToAdd.Count > 0)
                        {
                            allTickets.AddRange(siatOrdersToAdd.ToConcessionViewModel());

                            // Recorded here so later tickets for the same showtime skip these
                            // orders.
                            addedSIATOrders.AddRange(siatOrdersToAdd);
                        }
                    }
                }
            }
        }

        return allTickets;
    }

    /// <summary>
    /// Async void because it is a messenger handler; exceptions from the update are caught below,
    /// so none escape it.
    /// </summary>
    private async void OnTicketUpdated(object r, TicketUpdatedMessage message)
    {
        // Captured before the update, because resetting the source can move the scroll position.
        var currPosition = ScrollToIndex;

        try
        {
            ResetSource = false;
            await UpdateTicketConfirmation(message.TicketConfirmationNumber);
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }
        finally
        {
            // Ensures the update was already called before telling the UI to reset the ITemSource
            ResetSource = true;

            //For iOS, it needs to go back to the current scroll to position for how quickly the Items Source is getting reset, otherwise it scrolls to the beginning.
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                ScrollToIndex = currPosition;

            // Raised after ResetSource goes back to true, so the view reads Tickets again with the
            // swapped entries.
            RaisePropertyChanged("Tickets");
        }
    }

    /// <summary>
    /// Closes whenever a ClosePageMessage arrives; ClosedByUser is left unchanged.
    /// </summary>
    private async void OnClosePageMessage(object r, ClosePageMessage msg)
    {
        await Close();
    }

    /// <summary>
    /// The confirmation is looked up by the signed-in customer's email and the number; when Data is
    /// null, Tickets is left untouched.
    /// </summary>
    private async Task UpdateTicketConfirmation(long ticketConfirmationNumber)
    {
        try
        {

            //call the endpoint to get the updated confirmation
            var response =
                await _customerClient.ConfirmationAsync(Account.Instance.Customer.Email, ticketConfirmationNumber);

            //make sure we got the updated confirmation
            if (response.Data != null)
            {
                var updatedTicketConfirmation = response.Data;

                //update the local confirmation
                Account.Instance.SaveTicketConfirmationLocally(updatedTicketConfirmation);

                //List of the details that have been updated
                var movieTicketVMs =
                    updatedTicketConfirmation.ToShowtimeMiniViewModels().ToTicketViewModels();

                //update the assigned seats on each ticket vm where the ticket vm needs updating
                foreach (var newTicketVM in movieTicketVMs)
                {
                    // Enumerates a snapshot, so assigning into Tickets inside the loop does not
                    // change the sequence being walked. Every old movie ticket with the same
                    // showtime and confirmation is replaced by the new instance.
                    foreach (var oldTicketVM in Tickets.ToList())
                    {
                        if (oldTicketVM is MovieTicketViewModel movieTicketViewModel &&
                            movieTicketViewModel.ShowtimeId == newTicketVM.ShowtimeId &&
                            movieTicketViewModel.ConfirmationNumber == ticketConfirmationNumber)
                        {
                            //update the whole background list so that the seats and show time update for all seats
                            var singleTicketIndex = Tickets.IndexOf(oldTicketVM);
                            Tickets[singleTicketIndex] = newTicketVM;

                            //raise all property changed, so the view behind it gts notified of the change
                            newTicketVM.RaiseAllPropertiesChanged();
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
        }
    }

    #region Mock Data

    private List<TicketConfirmationMini> GetMockTicketMinis()
    {
        var mockConfirmationMinis = new List<TicketConfirmationMini>();

        return mockConfirmationMinis;
    }

    private List<ConcessionConfirmationMini> GetMockConcessionMinis()
    {
        var mockConcessionConfirmationMinis = new List<ConcessionConfirmationMini>();

        return mockConcessionConfirmationMinis;
    }

    #endregion

    #region Properties

    /// <summary>
    /// GetIndex builds no search key for Member, so selecting it scrolls to the start.
    /// </summary>
    public enum TicketType
    {
        MovieTicket,
        ConcessionTicket,
        SIATTicket,
        GiftCard,
        Coupon,
        Member
    }

    /// <summary>
    /// Carries the navigation input. Which fields matter depends on SelectedTicketType and on
    /// whether showtime view models are supplied.
    /// </summary>
    public class Parameter
    {
        public int ShowTimeId { get; set; }

        public long ConfirmationNumber { get; set; }

        public string OrderNumber { get; set; }

        public string GiftCardNumber { get; set; }

        public string CouponNumber { get; set; }

        public TicketType SelectedTicketType { get; set; }

        /// <summary>
        /// Read only when ConfirmationShowtimeMiniViewModels is empty, and then it triggers a fetch
        /// around this date.
        /// </summary>
        public DateTime? ShowtimeDate { get; set; }

        public bool AddLoyaltyMemberInfo { get; set; }

        public bool HoldScreenBrightness { get; set; }

        public List<ConfirmationShowtimeMiniViewModel> ConfirmationShowtimeMiniViewModels { get; set; }

        public List<ConcessionConfirmationMiniViewModel> ConcessionConfirmationMiniViewModels { get; set; }

        public List<TicketConfirmationMini> TicketConfirmationMinis { get; set; }

        public List<GiftCard> GiftCards { get; set; }

        public List<LoyaltyCustomerRewardMiniViewModel> CouponMinis { get; set; }
    }

    /// <summary>
    /// Pairs each displayed item with the text key GetIndex compares against the search key.
    /// </summary>
    public class ViewModelForLookup
    {
        public string Key { get; set; }

        public TalvabexViewModel TalvabexViewModel { get; set; }
    }

    #endregion
}
