/*
 * Shows a food-and-drink order confirmation as a ticket. Prepare copies order data from a
 * Parameter into the view model, and read-only properties build display text from that data. The
 * data can come from a showtime summary, a concession summary, or both; when both are given, the
 * concession summary is applied second and overwrites the fields they share. Prepare ends by
 * raising change notifications for every property, which is what refreshes computed properties
 * such as TimeMessage and IsDeliveryToSeat, since they raise none of their own.
 */
using System.Windows.Input;

using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Extensions;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels;

public partial class ConcessionTicketViewModel : TicketViewModel, ITalvabexViewModel<ConcessionTicketViewModel.Parameter>
{
    private long _confirmationNumber;
    private ConcessionConfirmationMiniViewModel _concessionsConfirmationMiniViewModel;

    [ObservableProperty]
    public SKLottieImageSource lottieImage = new SKFileLottieImageSource
        { File = "Banners/red_lanrovo.json" };

    [ObservableProperty]
    private string _concessionStringList;

    [ObservableProperty]
    private int _fulFillmentTypeId;

    private DateTime _startTime;
    private DateTime _pickupTime;

    public string ConfirmationIdCaption => _confirmationNumber.ToString();
    public string ConcessionFulfillmentMessage { get; protected set; }
    public string ConcessionDeliveryMessage { get; protected set; }

    /// <summary>
    /// Builds one line of time text: delivery-to-seat orders show the start date joined to the
    /// delivery message with " at "; other orders show the pickup time when an order number exists,
    /// and the show start time when it does not.
    /// </summary>
    public string TimeMessage
    {
        get
        {
            if (IsDeliveryToSeat)
                return _startTime.DateFormatted() + " at " + ConcessionDeliveryMessage;

            return HasOrderNumber ? _pickupTime.FormatShowDateLong() : _startTime.FormatShowDateLong();
        }
    }

    public bool HasOrderNumber => !string.IsNullOrEmpty(OrderNumber);
    
    
    public bool IsDeliveryToSeat {
        get
        {
            // True only when the stored type id equals the DeliveryToSeat enum value cast to int.
            if (FulFillmentTypeId == (int)Framework.Enums.Concessions.FulFillmentType.DeliveryToSeat)
                return true;
            return false;
        } 
    }
        
    public string QRCodeInstructons { get; set; }

    public ICommand CloseModalCommand { get; set; }

    public ConcessionTicketViewModel()
    {
        MainTitle = "Food & Drink Order";
    }

    /// <summary>
    /// A null parameter skips all copying but still raises the notifications below.
    /// </summary>
    public void Prepare(Parameter parameter)
    {
        if (parameter != null)
        {
            _confirmationNumber = parameter.ConfirmationNumber;
            OrderNumber = parameter.OrderNumber;

            if (parameter.ConfirmationShowtimeMiniViewModel != null)
            {
                ConfirmationShowtimeMiniViewModel = parameter.ConfirmationShowtimeMiniViewModel;
                ConcessionStringList = parameter.ConfirmationShowtimeMiniViewModel.ConcessionsString;
                _startTime = parameter.ConfirmationShowtimeMiniViewModel.StartTime;
                _pickupTime = parameter.ConfirmationShowtimeMiniViewModel.ConcessionsPickupTime;
                ConcessionFulfillmentMessage = parameter.ConfirmationShowtimeMiniViewModel.ConcessionFulfillmentMessage;
                ConcessionDeliveryMessage = parameter.ConfirmationShowtimeMiniViewModel.ConcessionDeliveryMessage;
                TheaterName = parameter.ConfirmationShowtimeMiniViewModel.TheaterName;
                ShowtimeId = parameter.ConfirmationShowtimeMiniViewModel.ShowTimeId;
                FulFillmentTypeId = parameter.ConfirmationShowtimeMiniViewModel.FulFillmentTypeId;
            }

            // Runs after the showtime block, so its values win for the shared fields. It sets the
            // inherited ConfirmationNumber, while ConfirmationIdCaption reads _confirmationNumber,
            // which only parameter.ConfirmationNumber sets.
            if (parameter.ConcessionsConfirmationMiniViewModel != null)
            {
                _concessionsConfirmationMiniViewModel = parameter.ConcessionsConfirmationMiniViewModel;
                ConcessionStringList = _concessionsConfirmationMiniViewModel.ConcessionListString;
                _startTime = _concessionsConfirmationMiniViewModel.StartTime;
                _pickupTime = _concessionsConfirmationMiniViewModel.PickupTime;
                ConcessionFulfillmentMessage = _concessionsConfirmationMiniViewModel.ConcessionFulfillmentMessage;
                ConcessionDeliveryMessage = _concessionsConfirmationMiniViewModel.ConcessionDeliveryMessage;
                TheaterName = _concessionsConfirmationMiniViewModel.TheaterName;
                ConfirmationNumber = _concessionsConfirmationMiniViewModel.Confirmation;
                OrderNumber = _concessionsConfirmationMiniViewModel.OrderNumber;
                FulFillmentTypeId = _concessionsConfirmationMiniViewModel.FulFillmentTypeId;
            }
        }

        // TimeMessage, HasOrderNumber, IsDeliveryToSeat and ConfirmationIdCaption are computed, so
        // without this call bound views keep the values they showed before Prepare.
        RaiseAllPropertiesChanged();
    }

    public override async Task Initialize()
    {
        await base.Initialize();
    }

    /// <summary>
    /// Input for Prepare. Either mini view model may be null, and each non-null one fills the
    /// fields it carries.
    /// </summary>
    public class Parameter
    {
        public long ConfirmationNumber { get; set; }
        public string OrderNumber { get; set; }
        public ConfirmationShowtimeMiniViewModel ConfirmationShowtimeMiniViewModel { get; set; }
        public List<ConfirmationShowtimeViewModel> TodayShowtimes { get; set; }
        public ConcessionConfirmationMiniViewModel ConcessionsConfirmationMiniViewModel { get; set; }
    }
}
