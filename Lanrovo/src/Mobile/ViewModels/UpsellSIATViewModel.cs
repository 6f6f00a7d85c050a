/*
 * Fetches an upsell panel for the signed-in customer and offers a shortcut into the concessions
 * purchase modal for that showtime. LoadData asks the customer client for the panel using the
 * account's customer id, stores it and shows or hides the panel. The prompt texts and the
 * showtime, theater and genre values are all read from the stored panel. The order command records
 * an analytics event, then opens the purchase modal with the panel's theater, showtime and
 * transaction ids, so a panel must have been loaded before it runs.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels;

public class UpsellSIATViewModel : TalvabexViewModel
{
    private readonly ICustomerClient _customerClient;

    private UpsellSiatPanel _upsellSiatPanel;

    public string PromptTitle => _upsellSiatPanel?.Header;
    public string PromptDetails => _upsellSiatPanel?.OfferText;
    public string PromptButtonTitle => _upsellSiatPanel?.UpsellPanelCTAText;

    public UpsellSiatPanel UpsellSiatPanel
    {
        get { return _upsellSiatPanel; }
        private set
        {
            // SetProperty returns true only when the reference changes; the three prompt texts are
            // derived from the panel, so they are raised here for bindings to refresh.
            if (SetProperty(ref _upsellSiatPanel, value))
            {
                OnPropertyChanged(nameof(PromptTitle));
                OnPropertyChanged(nameof(PromptDetails));
                OnPropertyChanged(nameof(PromptButtonTitle));
            }
        }
    }

    private bool _showUpsellSiatPanel;
    public bool ShowUpsellSiatPanel
    {
        get { return _showUpsellSiatPanel; }
        private set { SetProperty(ref _showUpsellSiatPanel, value); }
    }

    /// <summary>
    /// Read from the shared account on every access, so a signed-in customer must exist when
    /// LoadData runs.
    /// </summary>
    public int CustomerId => Account.Instance.Customer.Id;
    /// <summary>
    /// Unlike the prompt texts, these read the panel without a null check and need LoadData to have
    /// stored one.
    /// </summary>
    public int PennyTransactionId => _upsellSiatPanel.PennyTransactionId;

    public ConfirmationShowtime Showtime => _upsellSiatPanel.ConfirmationShowtime;
    public BasicTheater Theater => _upsellSiatPanel.BasicTheater;
    public string ShowtimeTitle => _upsellSiatPanel.ConfirmationShowtime.Title;
    public string Genre => _upsellSiatPanel.ConfirmationShowtime.Genre;

    public ICommand OrderConcessionsCommand { get; private set; }
    public ICommand LoadSiatPanelCommand { get; private set; }

    public UpsellSIATViewModel()
    {
        _customerClient = ServiceHelper.GetService<ICustomerClient>();

        OrderConcessionsCommand = SetupAsyncCommand(OrderConcessionsHandler);
    }

    public async Task LoadData()
    {
        // IsBusy is cleared in the finally block, so it is reset after both success and a logged
        // exception.
        IsBusy = true;
        try
        {
            var response = await _customerClient.AddUpsellSiatPanelAsync(CustomerId);
            // A null response or null Data hides the panel; an exception is only logged and leaves
            // the previous panel and visibility as they were.
            if (response?.Data != null)
            {
                UpsellSiatPanel = response.Data;
                ShowUpsellSiatPanel = true;
            }
            else 
            {
                ShowUpsellSiatPanel = false;
            }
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

    /// <summary>
    /// Records a tap on the offer: the movie, its genre and where the order was started.
    /// </summary>
    private void TrackSIATUpsell(string movieTitle, string genre, string orderType)
    {
        Analytics.MeasureEvent(AnalyticsEventIds.SIATUpsell, new Dictionary<string, string>
        {
            { AnalyticsSIATUpsellParams.MovieTitle, movieTitle ?? string.Empty },
            { AnalyticsSIATUpsellParams.MovieGenre, genre ?? string.Empty },
            { AnalyticsSIATUpsellParams.OrderType, orderType },
            { AnalyticsSIATUpsellParams.PageName, GetCurrentPageName() ?? string.Empty }
        });
    }

    private async Task OrderConcessionsHandler()
    {
        // Tracking runs before navigation, so the tap is recorded even if the modal fails to open.
        TrackSIATUpsell(ShowtimeTitle, Genre, "AD");

        var navParameters = new BuyConcessionsPurchaseViewModel.Parameters
        {
            TheaterId = Theater.Id,
            ShowtimeId = Showtime.ShowTimeId,
            PennyTransactionId = PennyTransactionId
        };
        await NavigateModal<BuyConcessionsPurchaseViewModel, BuyConcessionsPurchaseViewModel.Parameters>(navParameters);
    }
}
