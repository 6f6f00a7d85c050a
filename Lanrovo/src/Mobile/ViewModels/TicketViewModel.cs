using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Services;
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// View model for the ticket page
/// </summary>
public partial class TicketViewModel : TalvabexViewModel
{
    #region --ObservableProperties--
    /// <summary>
    /// Actual _confirmationNumber used for calculations including the QrCode service.
    /// </summary>
    [ObservableProperty]
    private long _confirmationNumber;

    [ObservableProperty]
    private byte[] _qrCodeImageBytes;
    #endregion

    /// <summary>
    /// Interface to generate a QrCode on the backend because it is much better at it.
    /// </summary>
    public IQrCodeService QRCodeService { get; set; }
    public string MainTitle { get; set; }
    /// <summary>
    /// Computed from StartTime on every read. Setting StartTime raises no change notification for
    /// this property.
    /// </summary>
    public string ShowtimeText => StartTime.FormatShowtime();
    public string TheaterName { get; set; }
    public int ShowtimeId { get; set; }
    public DateTime StartTime { get; set; }
    
    /// <summary>
    /// Barcode number for the ticket currently being reviewed
    /// </summary>
    public string BarCodeNumber => ConfirmationNumber.ToString();
    /// <summary>
    /// Starts as an empty instance, so bindings to it never see null unless a caller assigns null.
    /// </summary>
    private ConfirmationShowtimeMiniViewModel _confirmationShowtimeMiniViewModel = new ConfirmationShowtimeMiniViewModel();
    public ConfirmationShowtimeMiniViewModel ConfirmationShowtimeMiniViewModel
    {
        get => _confirmationShowtimeMiniViewModel;
        set
        {
            _confirmationShowtimeMiniViewModel = value;
            // With a null value, MainTitle becomes null instead of throwing.
            MainTitle = _confirmationShowtimeMiniViewModel?.MovieTitle;
            // MainTitle is a plain property that notifies only here, so both names are raised.
            RaisePropertyChanged(nameof(ConfirmationShowtimeMiniViewModel));
            RaisePropertyChanged(nameof(MainTitle));
        }
    }

    /// <summary>
    /// Order number is not currently being used.
    /// </summary>
    [ObservableProperty]
    private string _orderNumber = string.Empty;

    /// <summary>
    /// Constructor to setup the ViewModel with the services
    /// </summary>
    public TicketViewModel()
    {
        // Resolved from the service container when the view model is constructed, not passed in.
        QRCodeService = ServiceHelper.GetService<IQrCodeService>();
    }
}
