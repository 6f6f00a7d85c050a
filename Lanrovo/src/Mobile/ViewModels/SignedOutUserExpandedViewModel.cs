using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The home screen's signed-out panel: sign in or register, plus today's tickets bought on this
/// device without an account, with a countdown to the next showtime.
/// </summary>
public partial class SignedOutUserExpandedViewModel : SignedOutUserViewModel
{
    [ObservableProperty] bool showExpandedPanel = true;
    [ObservableProperty] bool showYourTickets;
    [ObservableProperty] ObservableCollection<ConfirmationShowtimeMiniViewModel> ticketShowtimes = new();
    [ObservableProperty] List<object> combinedConfirmationViewModels = new();

    public TalvabexCountDownViewModel CountDownViewModel { get; } = new();
    public string YourTicketsSectionTitle => "Your Tickets for Today";
    public string YourTicketsSectionButtonTitle => "View All Tickets";

    /// <summary>
    /// Reads the confirmations saved on this device for today's window (half an hour ago to six
    /// the next morning); a failure shows the try-again state.
    /// </summary>
    public Task LoadLocalTickets()
    {
        try
        {
            ShowTryAgain = false;
            var start = DateTime.Now.AddMinutes(-30);
            var end = DateTime.Today.AddDays(1).AddHours(6);
            var showtimes = Account.Instance.GetLocalTicketConfirmations(true).ToShowtimeMiniViewModels(start, end);
            var siatOrders = Account.Instance.GetLocalConcessionsConfirmations(true).ToConcessionMiniViewModels(start, end);
            CountDownViewModel.ConfirmedShowtimes = new(showtimes);
            CombinedConfirmationViewModels = showtimes.CombineConfirmationMiniViewModels(siatOrders);
            ShowYourTickets = CombinedConfirmationViewModels.Count > 0;
            TicketShowtimes = new(showtimes);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            ShowTryAgain = true;
        }
        return Task.CompletedTask;
    }

    [RelayCommand]
    void TogglePanel() => ShowExpandedPanel = !ShowExpandedPanel;

    [RelayCommand]
    Task ShowViewAllTickets() => Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(
        new TransactionsViewModel.Parameters { DisplayFilter = TransactionsViewModel.DisplayFilter.UpcomingTickets }, true);
}
