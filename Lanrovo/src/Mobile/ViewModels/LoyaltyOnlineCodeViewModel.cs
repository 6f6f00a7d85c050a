using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Newtonsoft.Json;
using ZXing.Net.Maui;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class LoyaltyOnlineCodeViewModel : LoyaltyConfirmViewModel, ITalvabexViewModel<LoyaltyOnlineCodeViewModel.Parameters>, ICloseOnSignOut
    {
        #region Fields        

        IQrCodeService _qrCodeService;
        private bool _redeemCompletion = false;

        #endregion

        #region Properties

        public bool IsCouponUsed { get; set; }
        public DateTime CouponUsedDate { get; set; }

        public bool ShouldShowInstructions
        {
            get
            {
                if (this.CustomerReward == null) return false;

                return !String.IsNullOrEmpty(this.CustomerReward.RedemptionInstructions);
            }
        }

        public bool ShouldShowQrCode => CustomerReward != null && CustomerReward.RenderQrCode && !IsCouponUsed;

        /// <summary>
        /// Copy and email actions appear only when no QR code is shown and the coupon is unused.
        /// The QR code and these actions are never visible together.
        /// </summary>
        public bool ShouldShowCodeActions => !ShouldShowQrCode && !IsCouponUsed;

        public string TheaterName { get; set; } = string.Empty;

        public string QRCodeUseInstructions =>
            "Take this barcode to your local Lanrovo theatre, using your smartphone.";

        public string ExpiresCaptionFormat2 => $"Expires {this.CustomerReward.ExpirationDate:M/d/yyyy}";

        public string InstructionsTitle
        {
            // QR rewards show their instructions under "Restrictions"; code-only rewards show them
            // as usage steps.
            get => this.CustomerReward.RenderQrCode ? "Restrictions" : "How to Use Your Code";
        }

        /// <summary>
        /// This hides the base member with 'new'. Code reading ExpiresCaption through the base type
        /// still gets the base caption, even for a used coupon.
        /// </summary>
        public new string ExpiresCaption { get => IsCouponUsed ? "" : base.ExpiresCaption; }
        /// <summary>
        /// Empty unless the coupon is used. The date uses the full month name, day and four-digit
        /// year.
        /// </summary>
        public string CouponUsedCaption { get => !IsCouponUsed ? "" : $"Coupon Used {CouponUsedDate.ToString("MMMM d, yyyy")} at {TheaterName}"; }

        public string OnlineCode
        {
            get
            {
                // A whitespace-only code counts as no code and gives null.
                if (this.CustomerReward == null || String.IsNullOrWhiteSpace(this.CustomerReward.OnlineCode))
                    return null;
                return this.CustomerReward.OnlineCode;
            }
        }
        #endregion

        #region Constructor

        public LoyaltyOnlineCodeViewModel(IQrCodeService qrCodeService) : base()
        {
            _qrCodeService = qrCodeService;

            // enable automatically tracking screenviews on load by default for this viewmodel
            this.AutoTrackTealiumPageView = true;
        }

        #endregion

        #region Public Methods

        public void Prepare(Parameters parameters)
        {
            if (parameters != null)
            {
                this._redeemCompletion = parameters.RedeemCompletion;
                // The reward arrives as a JSON string of LoyaltyCustomerReward. If parameters is
                // null, CustomerReward keeps whatever value it already had.
                this.CustomerReward = JsonConvert.DeserializeObject<Web.Umbraco.Mobile.ApiModels.LoyaltyCustomerReward>(parameters.Reward);
                this.IsCouponUsed = parameters.IsCouponUsed;
                this.CouponUsedDate = parameters.CouponUsedDate;
                this.TheaterName = parameters.TheaterName;
                this.InvokedFrom = parameters.InvokedFrom;
            }

            // Falls back to "Reward" when there is no reward or it has no name.
            this.Title = this.CustomerReward?.Name ?? "Reward";
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.LoyaltyOnlineCode);

            if (_redeemCompletion)
            {
                // The account summary is refreshed before the redemption is signalled, so anything
                // reacting to the signal sees the updated balances.
                await Account.Instance.RefreshAccountSummary();
                this.SignalRedemptionComplete();
            }

            // Retrieve the SharePoints before displaying it.
            await GetSharePoints();

            // Generate the QR Code
            if (ShouldShowQrCode)
            {
                var qrCodeValue = GenerateOnlineQRCode();
                // Runs only when the QR code is to be shown. The image is requested at 200 by 200.
                QrCodeImageBytes = await _qrCodeService.GetQrCodeBytesAsync(qrCodeValue, 200, 200);
            }
        }
        #endregion

        #region Commands

        [RelayCommand]
        void CopyContent()
        {
            Clipboard.SetTextAsync(CustomerReward?.OnlineCode);
            ShowToast($"{CustomerReward?.OnlineCode} copied.");
        }

        [RelayCommand]
        private async Task SendEmail()
        {
            // Sign-in is required because the recipient is the signed-in customer's email. This
            // check runs before IsBusy is set.
            if (!Account.Instance.IsLoggedIn)
            {
                ShowAlert("Can't Send Email", "You must sign-in before sending email.", "OK");
                return;
            }

            try
            {
                this.IsBusy = true;

                var emailTemplate = await this.GetEmailTemplate();

                // Adjust the name in the email
                emailTemplate = emailTemplate.Replace("{Reward.Name}", this.CustomerReward.Name);
                emailTemplate = emailTemplate.Replace("{Reward.Description}", this.CustomerReward.Description);
                emailTemplate = emailTemplate.Replace("{Reward.OnlineCode}", this.CustomerReward.OnlineCode);
                emailTemplate = emailTemplate.Replace("{Reward.RedemptionInstructions}", this.CustomerReward.RedemptionInstructions);

                EmailMessage message = new EmailMessage
                {
                    Subject = "Your Lanrovo Connections Reward Information",
                    // You MUST provide an account to send e-mail with. The e-mail client on Android will crash if not provided an account
                    To = new List<string> { Account.Instance.Customer.Email },
                    BodyFormat = EmailBodyFormat.Html,
                    Body = emailTemplate
                };

                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException ex)
            {
                ShowAlert("Can't Send Email", "Could not find an email client or account on this device. Please add an email account to your devices default e-mail application.", "OK");

                // log with app center, we don't want to fail silently here
                MobileApp.Instance.LogException(ex);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, "Can't Send Email");
            }
            finally
            {
                // Runs on success and on every caught failure, so the busy state is always cleared
                // once set.
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// This function asynchronously retrieves the contents of the email template from a specified URL.
        /// The URL to use is obtained from the app settings and depends on the device's platform OS.
        /// </summary>
        /// <returns>Returns a Task that contains the content of the email template as a string.</returns>
        async Task<string> GetEmailTemplate()
        {
            var appSettingsUrl = string.Empty;

            // Get the format information for the HTML in the email
            if (MobileApp.Instance.Platform == Framework.Enums.Mobile.Platform.iOS)
            {
                appSettingsUrl = MobileApp.Instance.Settings.OnlineCodeInstructionsEmailiOSUrl;
            }
            else
            {
                appSettingsUrl = MobileApp.Instance.Settings.OnlineCodeInstructionsEmailAndroidUrl;
            }

            var emailTemplate = string.Empty;

            using (var client = new HttpClient())
            {
                // An empty or relative URL setting makes the Uri constructor throw. That
                // exception, like a failed download, reaches the general catch in SendEmail.
                emailTemplate = await client.GetStringAsync(new Uri(appSettingsUrl));
            }
            return emailTemplate;
        }
        #endregion

        #region Render QRCode

        /// <summary>
        /// For Online Barcodes. Returns QRCode Value and sets the property
        /// </summary>
        /// <returns></returns>
        public string GenerateOnlineQRCode()
        {
            // A blank online code yields an empty QR value. QrCodeStringValue is also cleared so a
            // previous value is not left showing.
            if (CustomerReward == null || string.IsNullOrWhiteSpace(CustomerReward.OnlineCode))
            {
                QrCodeStringValue = string.Empty;
                return string.Empty;
            }

            // A non-empty PrefixOnlineCode replaces the online code in the QR value; it is not
            // prepended. With no prefix, the online code itself is encoded.
            var value = string.IsNullOrEmpty(CustomerReward.PrefixOnlineCode)
                ? CustomerReward.OnlineCode
                : CustomerReward.PrefixOnlineCode;
            QrCodeStringValue = value;
            return value;
        }

        [ObservableProperty]
        string _qrCodeStringValue;

        [ObservableProperty]
        byte[] _qrCodeImageBytes;

        #endregion

        /// <summary>
        /// This function displays the specified TalvabexViewModel using the provided LoyaltyOnlineCodeViewModel.Parameters.
        /// It asynchronously navigates to the LoyaltyOnlineCodeViewModel with the provided parameters.
        /// </summary>
        /// <param name="viewModel">The TalvabexViewModel to be displayed.</param>
        /// <param name="parameters">The LoyaltyOnlineCodeViewModel.Parameters containing the information required to display the view.</param>
        /// <returns>Returns a Task representation of the asynchronous operation.</returns>
        public static async Task Show(TalvabexViewModel viewModel, LoyaltyOnlineCodeViewModel.Parameters parameters)
        {
            await viewModel.Navigate<LoyaltyOnlineCodeViewModel, LoyaltyOnlineCodeViewModel.Parameters>(parameters,
                true);
        }

        public class Parameters
        {
            public bool RedeemCompletion { get; set; }
            /// <summary>
            /// Serialized JSON of the reward. Prepare deserializes it.
            /// </summary>
            public string Reward { get; set; }
            public bool IsCouponUsed { get; set; }
            public string InvokedFrom { get; set; }
            public DateTime CouponUsedDate { get; set; }
            public string TheaterName { get; set; } = string.Empty;
        }
    }
}
