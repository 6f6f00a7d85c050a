/*
 * Shows a QR code for one ticket confirmation number. Prepare takes the number from the navigation
 * Parameter. Initialize then encodes the number's decimal string into a 220×220 image through the
 * QR service and publishes it via QrCodeImageBytes. Prepare must run before Initialize; otherwise
 * the code encodes the default 0.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public class TicketConfirmationBarcodeScanViewModel : TalvabexViewModel<TicketConfirmationBarcodeScanViewModel.Parameter>
    {
        #region Private Fields


        private long _confirmationNumber;
        private IQrCodeService _qrCodeService;
        private byte[] _qrCodeImageBytes;
        #endregion

        #region Public Properties

        public string BarCodeNumber => _confirmationNumber.ToString();

        public byte[] QrCodeImageBytes
        {
            get =>
            _qrCodeImageBytes;
            set
            {
                _qrCodeImageBytes = value;
                // Raises the change notification by hand so a bound image refreshes once the bytes
                // arrive asynchronously.
                RaisePropertyChanged(nameof(QrCodeImageBytes));
            }
        }

        #endregion

        #region Constructors

        public TicketConfirmationBarcodeScanViewModel(IQrCodeService qrCodeService)
        {
            _qrCodeService = qrCodeService;
        }

        #endregion


        #region Methods

        public override void Prepare(Parameter parameter)
        {
            // A null parameter leaves the number at 0.
            if (parameter != null)
            {
                _confirmationNumber = parameter.ConfirmationNumber;
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            QrCodeImageBytes = await _qrCodeService.GetQrCodeBytesAsync(BarCodeNumber, 220, 220);
        }

        #endregion

        public class Parameter
        {
            #region Public Properties

            public long ConfirmationNumber { get; set; }

            #endregion
        }
    }
}
