/*
 * Drives the ticket confirmation screen. Prepare takes either a serialized confirmation or an
 * email plus confirmation number, and Initialize fetches the confirmation from the customer client
 * only when Prepare did not already build one. LoadTicketConfirmation fills the bindable
 * properties. When PurchaseCompletion is true it also shows the ad view, refreshes the account,
 * sends movie-purchased messages, analytics and a rating prompt, and may run the geofence step;
 * later reloads only rebuild display data. A permissions panel, recomputed from stored preferences
 * on Initialize, on app resume and after CheckPermissions, asks for push and background location
 * access. Messenger registrations made in the constructor stay active until Stop removes them.
 */
using Lanrovo.Mobile.Common.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Facebook;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics;
using Mopups.Pages;
using Mopups.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Views;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Microsoft.Maui.Networking;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class BuyTicketsConfirmationViewModel : BuyBaseConfirmationViewModel, ITalvabexViewModel<BuyTicketsConfirmationViewModel.Parameters>, ICloseOnSignOut
    {
        /// <summary>
        /// Read from the account's special-event info during LoadTicketConfirmation, and only when
        /// digital festival passes are enabled. It stays 0 otherwise or when that info is null, and
        /// BackToSeries passes whatever value it holds.
        /// </summary>
        int _specialEventId;
        /// <summary>
        /// Navigation input for Prepare. A ConfirmationId of -1 (the default) makes Prepare ignore
        /// the call entirely. A non-empty TicketConfirmationJson supplies a whole confirmation,
        /// whose own email and number then replace EmailId and ConfirmationId.
        /// </summary>
        public new class Parameters
        {
            public string EmailId { get; set; }
            public long ConfirmationId { get; set; }
            public string TicketConfirmationJson { get; set; }
            public bool PurchaseCompletion { get; set; }

            public Parameters()
            {
                ConfirmationId = -1;
            }
        }
        /// <summary>
        /// Casts the base ConfirmationViewModel to the ticket type. It is null until a confirmation
        /// is built and throws InvalidCastException if the base holds another confirmation type.
        /// </summary>
        public TicketConfirmationViewModel TicketConfirmationViewModel => (TicketConfirmationViewModel)ConfirmationViewModel;

        /// <summary>
        /// File names chosen per permission in ShowPermissionsPanel: allowed gets the "on" image,
        /// denied the "off" image.
        /// </summary>
        const string ALLOWED_ICON = "permissions_on.png";
        const string DENIED_ICON = "permissions_off.png";

        /// <summary>
        /// Resolved through ServiceHelper in the constructor rather than passed in, so the base
        /// constructor arguments stay the same as in sibling confirmation view models.
        /// </summary>
        IPushNotificationHelper _pushNotificationHelper;
        readonly ICustomerClient _customerClient;
        
        /// <summary>
        /// Set false at the start of every LoadTicketConfirmation and true in its finally block, so
        /// it turns true even when the load failed or showed an error alert.
        /// </summary>
        [ObservableProperty]
        bool ticketConfirmationLoaded;
        
        /// <summary>
        /// Computed in ShowPermissionsPanel from the live permission state and stored preferences;
        /// DismissPanel forces it false only until the next recompute.
        /// </summary>
        [ObservableProperty]
        bool shouldPermissionPanelVisible;
        
        /// <summary>
        /// Mirrors the "userSawPermissionsPrompts" preference that CheckPermissions sets. Once
        /// true, the primary button reads "Review Permissions" and opens system settings instead of
        /// requesting permissions again.
        /// </summary>
        [ObservableProperty]
        bool showPermissionsCheckmarkList;
        
        [ObservableProperty]
        string notificationsPermissionsImage;
        
        [ObservableProperty]
        string backgroundLocationPermissionImage;
        
        [ObservableProperty]
        bool isNotificationsAllowed;
        
        [ObservableProperty]
        bool isBackgroundLocationAllowed;

        [ObservableProperty]
        string permissionsTitleText;

        [ObservableProperty]
        string permissionsSubtitleText;

        [ObservableProperty]
        string notificationsPermissionText;

        [ObservableProperty]
        string locationAllTimePermissionText;

        [ObservableProperty]
        string permissionsBodyText;

        [ObservableProperty]
        string permissionsPrimaryButtonText;

        [ObservableProperty]
        string permissionsSecondaryButtonText;
        
        /// <summary>
        /// Copied from Account.Instance.HasDFBPasses only when a special-event confirmation is
        /// found during a purchase-completion load.
        /// </summary>
        [ObservableProperty]
        bool hasDFBPurchases;

        [ObservableProperty]
        string oscarMovieImageUrl;

        [ObservableProperty]
        string sectionTitle;

        [ObservableProperty]
        string theaterName;

        [ObservableProperty]
        string totalPasses;

        /// <summary>
        /// Built from the confirmation's basic theater on each load. TrackTealiumPageEvents also
        /// passes it to the analytics helper.
        /// </summary>
        [ObservableProperty]
        TheaterViewModel theaterViewModel;

        /// <summary>
        /// Attributes for the ad view. ShowAldevikAdView is true only when at least one attribute
        /// was produced.
        /// </summary>
        [ObservableProperty]
        Dictionary<string, string> attributes;

        [ObservableProperty]
        bool showAldevikAdView;

        [ObservableProperty]
        bool showOscarsMovieWeekSection;

        [ObservableProperty]
        bool isOscarsMoviePassPurchase;

        [ObservableProperty]
        string oscarsMovieWeekImageUrl;

        [ObservableProperty]
        string oscarsMovieWeekButtonText;

        [ObservableProperty]
        string oscarsMovieWeekTitle;

        [ObservableProperty]
        string oscarsMovieWeekBody;

        [ObservableProperty]
        string theaterSpecificInstructions;

        [ObservableProperty]
        string theaterSpecificTitle;

        [ObservableProperty]
        bool hasTheaterSpecificInstructions;

        [ObservableProperty]
        string theaterGuidelinesInstructions;
        [ObservableProperty]
        string theaterGuidelinesTitle;
        [ObservableProperty]
        bool hasTheaterGuidelinesInstructions;
        /// <summary>
        /// HTML form of TheaterGuidelinesInstructions, built at size 14 whenever both the
        /// guidelines title and description are present.
        /// </summary>
        [ObservableProperty]
        HtmlWebViewSource theaterGuidelinesInstructionsHtml;

        /// <summary>
        /// Replaced only when a loaded confirmation carries a bulletin, and the previous instance
        /// is stopped first; otherwise the old bulletin stays. The attribute makes
        /// ShowTicketBulletin re-evaluate on each change.
        /// </summary>
        [NotifyPropertyChangedFor(nameof(ShowTicketBulletin))]
        [ObservableProperty]
        BulletinViewModel ticketBulletin;

        /// <summary>
        /// Assigned only when ShowMCPProgressPanel turns true. When the panel is hidden, any
        /// earlier message stays but is not shown.
        /// </summary>
        [ObservableProperty]
        Message _MCPSubscriptionsTierProgressMessage;

        [ObservableProperty]
        bool showMCPProgressPanel;

        /// <summary>
        /// Reset to false at the start of Initialize and set true only for a non-refund whose first
        /// showtime is today. QRCodeSelected forwards it as HoldScreenBrightness.
        /// </summary>
        [ObservableProperty]
        bool brightenScreen;

        /// <summary>
        /// This and the other computed properties below raise no change notification of their own.
        /// They refresh through RaiseAllPropertiesChanged at the end of Prepare and
        /// LoadTicketConfirmation.
        /// </summary>
        public string QrCodeDirections
        {
            get { return TicketConfirmationViewModel?.QrCodeDirections; }
        }
        public string ConfirmationDescription
        {
            get
            {
                 return TicketConfirmationViewModel?.TicketConfirmation?.ConfirmationDescription ;
            }
        }
        /// <summary>
        /// Inverse of EnableRefundWebView, the same setting that chooses between the in-app and
        /// external-browser branches of Refund.
        /// </summary>
        public bool HideBrowserRefund
        {
            get
            {
                return !MobileApp.Instance.Settings.EnableRefundWebView;
            }
        }
        /// <summary>
        /// True only when the setting is on and the first showtime has not started. With no
        /// showtimes it is false. Example: a 19:00 showtime checked at 18:30 makes Compare
        /// negative, so text tickets are offered; at exactly 19:00 Compare returns 0 and they are
        /// not.
        /// </summary>
        public bool IsTextTicketsEnabled
        {
            get
            {
                bool hasListOfShowTimes = (TicketConfirmationViewModel?.Showtimes != null ? TicketConfirmationViewModel.Showtimes.Count > 0 : false);
                if (!hasListOfShowTimes)
                {
                    return false;
                }
                var confirmationShowtime = TicketConfirmationViewModel.Showtimes.FirstOrDefault();
                var isStartTimeGreatherThan = System.DateTime.Compare(System.DateTime.Now, confirmationShowtime.Showtime.StartTime) < 0;
                return MobileApp.Instance.Settings.EnableTextTickets & isStartTimeGreatherThan;

            }
        }
        /// <summary>
        /// Shown only when viewing an existing purchase rather than right after checkout, and only
        /// while the first showtime has not started. Compare must be strictly positive to hide it,
        /// so at the exact start instant Compare returns 0 and the link still shows.
        /// </summary>
        public bool ShowRefundLink
        {
            get
            {
                var refund = false;
                if (!this.PurchaseCompletion && this.IsPurchase)
                {
                    if (this.TicketConfirmationViewModel?.Showtimes != null)
                    {
                        if (this.TicketConfirmationViewModel?.Showtimes.Count > 0)
                        {

                            var confirmationShowtime = this.TicketConfirmationViewModel?.Showtimes.First();
                            var isStartTimeGreatherThan = System.DateTime.Compare(System.DateTime.Now, confirmationShowtime.Showtime.StartTime) > 0;
                            if (isStartTimeGreatherThan)
                            {
                                refund = false;
                            }
                            else
                            {
                                refund = true;
                            }
                        }
                    }
                }
                return refund;
            }
        }
        public bool ShowTicketBulletin 
        {
            get
            {
                return TicketBulletin != null && TicketBulletin.ShowBulletin;
            }
        }

        public List<ConfirmationShowtimeViewModel> TicketShowtimes { get; set; }
        private List<TicketConfirmation> Tickets { get; set; }
        /// <summary>
        /// True when the confirmation carries any card verification text that is not blank or
        /// whitespace.
        /// </summary>
        public bool ShowCardVerificationMessage
        {
            get => !string.IsNullOrWhiteSpace(TicketConfirmationViewModel?.TicketConfirmation?.CardVerificationMessage);
        }

        /// <summary>
        /// Flexible content appears only right after checkout, never when an existing order is
        /// reopened or reloaded by an update, because both of those paths leave PurchaseCompletion
        /// false.
        /// </summary>
        public bool ShowFlexibleContent
        {
            get
            {                
                return PurchaseCompletion && TicketConfirmationViewModel is not null && TicketConfirmationViewModel.HasFlexibleContent;
            }
        }
        
        /// <summary>
        /// Registers for three message types on the default weak messenger, so the registrations do
        /// not by themselves keep this instance alive. They last until Stop calls UnregisterAll.
        /// _confirmationId starts at -1, the same "no confirmation" value Parameters uses.
        /// </summary>
        public BuyTicketsConfirmationViewModel(IQrCodeService qrCodeService, IFacebook facebook, ITalvabexAppInfo appInfo, IDataService dataService)
            : base(qrCodeService, facebook, appInfo, dataService)
        {
            _pushNotificationHelper = ServiceHelper.GetService<IPushNotificationHelper>();
            _customerClient = ServiceHelper.GetService<ICustomerClient>();
            _confirmationId = -1;
            // App life cycle events messages and close page
            WeakReferenceMessenger.Default.Register<AppLifeCycleEventMessage>(this, OnAppLifeCycleEvent);
            WeakReferenceMessenger.Default.Register<TicketUpdatedMessage>(this, OnTicketConfirmationUpdated);
            WeakReferenceMessenger.Default.Register<ClosePageMessage>(this, OnClosePageMessage);

        }

        /// <summary>
        /// Re-reads both permissions whenever the app resumes, so a change made in system settings
        /// after CheckPermissions opened them updates the icons and panel visibility.
        /// </summary>
        async void OnAppLifeCycleEvent(object receipient, AppLifeCycleEventMessage msg)
        {
            if (msg.EventThatHappened == AppLifeCycleEvent.OnResume)
            {
                await ShowPermissionsPanel();
            }
        }

        /// <summary>
        /// Stores a date three months ahead under the same key ShowPermissionsPanel reads. The
        /// panel then stays hidden until the current time reaches that stored date, as
        /// isActiveReminder requires.
        /// </summary>
        [RelayCommand]
        void RemindMeLater()
        {
            DismissPanel();
            var remindMeLaterDate = System.DateTime.Now.AddMonths(3);
            Preferences.Set("remindMeLaterValue", remindMeLaterDate);
        }

        /// <summary>
        /// Counts dismissals under a key that ShowPermissionsPanel compares with 3. Example: closes
        /// take the count 0→1→2→3, and after the third close the panel is never shown again.
        /// </summary>
        [RelayCommand]
        void PermissionsClose()
        {
            DismissPanel();
            var currentUserDismissalPermissionCount = Preferences.Get("userDismissalPermissionsCount", 0);
            Preferences.Set("userDismissalPermissionsCount", currentUserDismissalPermissionCount + 1);
        }

        /// <summary>
        /// Does nothing when geofence monitoring is off, leaving earlier values unchanged.
        /// Otherwise it queries both permissions on every call, so visibility and icons follow the
        /// live state.
        /// </summary>
        public async Task ShowPermissionsPanel()
        {
            if (MobileApp.Instance.Settings.EnableGeofenceMonitoring)
            {
                var date = Preferences.Get("remindMeLaterValue", DateTime.MinValue);
                var count = Preferences.Get("userDismissalPermissionsCount", 0);
                IsNotificationsAllowed = await _pushNotificationHelper.PushNotificationsAllowed();
                IsBackgroundLocationAllowed = await LocationServices.HasBackgroundLocationPermission();
                
                // The panel is only worth showing while push or background location is still
                // missing; with both granted it stays hidden regardless of the stored reminders.
                bool anyPermissionNotAccepted = !IsNotificationsAllowed || !IsBackgroundLocationAllowed;
                bool isReminderMeLaterOutdated = count < 3;
                bool isReminderPrefsaved = date != DateTime.Now;
                // With no reminder saved, the default is DateTime.MinValue, so this check passes.
                bool isActiveReminder = DateTime.Now >= date;
                ShouldPermissionPanelVisible = anyPermissionNotAccepted && isReminderMeLaterOutdated && isReminderPrefsaved && isActiveReminder;
                ShowPermissionsCheckmarkList = Preferences.Get("userSawPermissionsPrompts", false);
                PermissionsTitleText = "Access your tickets with just a tap";
                PermissionsBodyText = "Allow the app to use your location to show your tickets and other features when you’re at a theatre.";
                // After the prompts have been seen once, the primary button changes meaning:
                // CheckPermissions then opens settings instead of requesting again.
                PermissionsPrimaryButtonText = ShowPermissionsCheckmarkList ? "Review Permissions" : "Allow";
                PermissionsSecondaryButtonText = "Remind Me Next Time";
                PermissionsSubtitleText = "Permissions Needed";
                NotificationsPermissionText = "Notifications \"Enabled\"";
                NotificationsPermissionsImage = IsNotificationsAllowed ? ALLOWED_ICON : DENIED_ICON;

                LocationAllTimePermissionText = "Background \"Always Allowed\"";
                BackgroundLocationPermissionImage = IsBackgroundLocationAllowed ? ALLOWED_ICON : DENIED_ICON;
            }
        }

        /// <summary>
        /// Requests permissions in a fixed order. Push comes first if missing, then first-level
        /// location, and second-level location only when the first was granted. Each location
        /// outcome is stored in preferences, and LoadTicketConfirmation reads the second-level flag
        /// to decide on the geofence step.
        /// </summary>
        [RelayCommand]
        async Task CheckPermissions()
        {
            // Once the prompts have been seen, this only opens system settings and returns. The
            // panel is then recomputed by the resume handler, not here.
            if (ShowPermissionsCheckmarkList)
            {
                _pushNotificationHelper.OpenSettings();
                return;
            }

            if (!IsNotificationsAllowed)
            {
                await _pushNotificationHelper.EnablePushNotificationsForDevice();
            }

            LocationServices locationServices = new LocationServices();
            var firstPermissionAccepted = await locationServices.RequestFirstLevelGeoLocationPermissions();
            if (firstPermissionAccepted)
            {
                Preferences.Set("userAllowedFirstLocationPermission", true);
                // Second-level location is requested only after the first level is granted, which
                // is why the two are nested.
                var secondPermissionAccepted = await locationServices.RequestSecondLevelGeoLocationPermissions();
                if (secondPermissionAccepted)
                {
                    Preferences.Set("userAllowedSecondLocationPermission", true);
                    MobileApp.Instance.TraceInfo(
                        "GEOFENCE",
                        "Registering Geofence",
                        "GeofenceTracer.txt",
                        true);
                    await RegisterConfirmationGeofence(TicketConfirmationViewModel.TicketConfirmation);
                }
            }
            else
            {
                // Only a first-level denial is recorded as false; a second-level denial leaves its
                // earlier stored value untouched.
                Preferences.Set("userAllowedFirstLocationPermission", false);
            }

            // Marks the prompts as seen before recomputing, so the rebuilt panel already shows the
            // checkmark list and "Review Permissions".
            Preferences.Set("userSawPermissionsPrompts", true);
            await ShowPermissionsPanel();
        }

        void SetLocationPermissionDeniedPanelText()
        {
            PermissionsBodyText = "In order to offer the best user experience, location services need to be allowed all time.";
            PermissionsPrimaryButtonText = "Dismiss";
        }

        /// <summary>
        /// Hides the panel only for the current view. The next ShowPermissionsPanel call recomputes
        /// visibility from the preferences.
        /// </summary>
        void DismissPanel()
        {
            ShouldPermissionPanelVisible = false;
        }

        /// <summary>
        /// The handler is async void, so failures from Close are caught and logged here; otherwise
        /// they would escape to the synchronization context.
        /// </summary>
        async void OnClosePageMessage(object r, ClosePageMessage message)
        {
            try
            {
                await Close();
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// PurchaseCompletion is cleared before reloading. An updated ticket then reloads without
        /// repeating the ad, purchase analytics, rating prompt or geofence registration. Only
        /// refunds and partial refunds are tracked again, because purchase tracking is skipped on
        /// this path. Updates of other orders are ignored.
        /// </summary>
        async void OnTicketConfirmationUpdated(object r, TicketUpdatedMessage message)
        {
            try
            {
                // The message value is the confirmation number; updates for any other number
                // return here before anything changes.
                if (message.Value != ConfirmationId)
                    return;
                PurchaseCompletion = false;
                await LoadTicketConfirmation();
                Account.Instance.SaveTicketConfirmationLocally(TicketConfirmationViewModel.TicketConfirmation);
                if (TicketConfirmationViewModel.IsRefund || TicketConfirmationViewModel.HasPartialRefund)
                {
                    TrackTealiumPageEvents();
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }
        /// <summary>
        /// The handler is async void, and a ConfirmationId of -1 skips the whole body. On the JSON
        /// path ConfirmationViewModel is set here, so Initialize skips the fetch. On the other path
        /// only EmailId and ConfirmationId are kept for Initialize to load with.
        /// </summary>
        public async void Prepare(Parameters parameter)
        {
            if (parameter.ConfirmationId != -1)
            {
                EmailId = parameter.EmailId;
                ConfirmationId = parameter.ConfirmationId;
                PurchaseCompletion = parameter.PurchaseCompletion;

                if (!string.IsNullOrEmpty(parameter.TicketConfirmationJson))
                {
                    Title = "Your Order";

                    // The deserialized confirmation's own email and number overwrite the values
                    // just taken from the parameters, so later loads and the QR code use the
                    // JSON's identity.
                    TicketConfirmation confirmationFromJson = JsonConvert.DeserializeObject<TicketConfirmation>(parameter.TicketConfirmationJson);
                    EmailId = confirmationFromJson.Email;
                    ConfirmationId = confirmationFromJson.Confirmation;

                    ConfirmationViewModel = confirmationFromJson.ToViewModel();

                    if (confirmationFromJson.Bulletin != null)
                    {
                        // The previous bulletin is stopped before being replaced, so its own work
                        // ends rather than running alongside the new one.
                        TicketBulletin?.Stop();
                        TicketBulletin = new BulletinViewModel(null)
                        {
                            TalvabexBulletin = confirmationFromJson.Bulletin,
                            OnlyContent = true
                        };
                    }
                    // Must follow the ConfirmationViewModel assignment, because the description
                    // helper reads through TicketConfirmationViewModel.
                    FixBlankConfirmationDescription();

                    this.TheaterViewModel = TheaterViewModel.FromBasicTheater(confirmationFromJson.Theater);
                }
                else
                {
                    Title = "Confirmation";
                }

                try
                {
                    // Encodes the confirmation number into a 175 by 175 QR image. A failure is
                    // logged and traced, and the screen is still shown, just without the image.
                    var bytes = await _qrCodeService.GetQrCodeBytesAsync(ConfirmationId.ToString(), 175, 175);
                    QrCodeImageBytes = bytes;
                }
                catch (Exception e)
                {
                    MobileApp.Instance.LogException(e);
                    MobileApp.Instance.TraceError("BuyTicketsConfirmationViewModel", e.ToString());
                }

                // Refreshes the computed properties such as ShowRefundLink and
                // IsTextTicketsEnabled, which do not notify on their own.
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// Runs in this order: brightness reset, permissions panel, screen analytics, signed-out
        /// and MFA cards, a load when Prepare supplied no confirmation, the brightness decision,
        /// and base.Initialize last.
        /// </summary>
        public override async Task Initialize()
        {
            BrightenScreen = false;
            if (MobileApp.Instance.Settings.EnableGeofenceMonitoring)
            {
                await ShowPermissionsPanel();
            }

            Analytics.MeasureScreen(AnalyticsScreenNames.BuyTicketsConfirmation);

            SignedOutUserViewModel = new SignedOutUserViewModel();

            MFAEnableCardViewModel = new MFAEnableCardViewModel();
            await MFAEnableCardViewModel.Initialize();
            MFAEnableCardViewModel.Prepare(GetMFAEnableCardViewModelParameter());

            // ConfirmationViewModel is still null only when Prepare took the email-and-number path
            // or was skipped. A load needs both a number and a non-empty email; otherwise an alert
            // closes the page.
            if (ConfirmationViewModel == null)
            {
                if (ConfirmationId != -1 && !string.IsNullOrEmpty(EmailId))
                {
                    await LoadTicketConfirmation();
                }
                else
                {
                    ShowAlert("Error",
                             () => { Close(); },
                             "Unable to display ticket confirmation at this time.",
                             "OK");
                }
            }

            // Brightness is decided by calendar day only. Example: a first showtime at 23:30 today
            // has the same Date as Today, so the screen brightens; one at 00:15 tomorrow does not.
            // Refunds never brighten.
            if (TicketConfirmationViewModel is not null && TicketConfirmationViewModel.IsRefund == false)
            {
                ConfirmationShowtimeViewModel showtimeViewModel = TicketConfirmationViewModel?.Showtimes?.FirstOrDefault();
                if (showtimeViewModel != null)
                {
                    var localDateTime = showtimeViewModel.Showtime.StartTime;
                    localDateTime = localDateTime.Date;
                    bool showBrightnessScreen = localDateTime.CompareTo(System.DateTime.Today) == 0;
                    BrightenScreen = showBrightnessScreen;
                }
            }
            
            await base.Initialize();
        }

        /// <summary>
        /// Refunds and partial refunds are reported as a "refund" view event, with page name and
        /// type added to the helper's data; every other confirmation goes to the base tracking. Any
        /// exception is logged so that analytics never interrupts loading.
        /// </summary>
        public override void TrackTealiumPageEvents(Dictionary<string, object> extraData = null)
        {
            try
            {
                extraData = new Dictionary<string, object>();
                extraData = TealiumConfirmationsHelper.GetTicketConfirmationPageEvents(TicketConfirmationViewModel, TheaterViewModel);
                if (TicketConfirmationViewModel.IsRefund || TicketConfirmationViewModel.HasPartialRefund)
                {
                    extraData.SafeAdd("page_name", "refund confirmation");
                    extraData.SafeAdd("page_type", "order");
                    TealiumService.TrackViewEvent("refund", extraData);
                }
                else
                {
                    base.TrackTealiumPageEvents(extraData);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Unregisters from every message type, so no ticket update, close request or resume event
        /// reaches this instance after Stop.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            SignedOutUserViewModel?.Stop();
            MFAEnableCardViewModel?.Stop();
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
 
        async Task RegisterConfirmationGeofence(TicketConfirmation confirmation)
        {
            try
            {
                if(!MobileApp.Instance.Settings.EnableGeofenceMonitoring)
                {
                    return;
                }

                var shouldRegisterGeofence = await LocationServices.HasBackgroundLocationPermission();
                if(!shouldRegisterGeofence) 
                {
                    return;
                }

            }
            catch(Exception geofenceError)
            {
                MobileApp.Instance.TraceInfo(
                    "GEOFENCE", 
                    $"Error. {geofenceError.InnerException}", 
                    "GeofenceTracer.txt",
                    true);
                MobileApp.Instance.LogException(geofenceError);       
            }
        }

        /// <summary>
        /// Fills a blank or whitespace description in place on the confirmation model, so every
        /// later read sees the text. Non-refunds get the signed-in or signed-out purchase text
        /// depending on login state; refunds get the refund text. It does nothing when no
        /// confirmation model exists.
        /// </summary>
        void FixBlankConfirmationDescription()
        {
            if (TicketConfirmationViewModel.TicketConfirmation == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(TicketConfirmationViewModel.TicketConfirmation.ConfirmationDescription))
            {
                TicketConfirmationViewModel.TicketConfirmation.ConfirmationDescription = TicketConfirmationViewModel.TicketConfirmation.IsRefund == false
                    ? Account.Instance.IsLoggedIn ? PurchaseDescriptionFallback : PurchaseDescriptionSignedOutFallback
                    : RefundDescriptionFallback;
            }
        }

        /// <summary>
        /// Checks whether the SDK is enabled, then flags whether any showtime carries at least one
        /// concession item and builds the attributes from that. Errors, including a null showtime
        /// list, are caught and logged, leaving the ad view state as it was.
        /// </summary>
        async Task ShowAldevikAd(TicketConfirmation ticketConfirmation)
        {
            try{
                AldevikSDKHelper aldevikSDKHelper = new AldevikSDKHelper();
                bool isAldevikSDKEnabled = await aldevikSDKHelper.IsAldevikSDKEnabled();
                if(isAldevikSDKEnabled){
                    var isAnyShowtimeFullyLoaded = false;
                    if(ticketConfirmation != null){
                        isAnyShowtimeFullyLoaded = ticketConfirmation.Showtimes.Any(showtimes => 
                        showtimes.ConcessionItems != null && showtimes.ConcessionItems.Count > 0);
                        Attributes = aldevikSDKHelper.GetTicketPurchaseAttributes(ticketConfirmation, isAnyShowtimeFullyLoaded);
                        ShowAldevikAdView = Attributes.Count > 0;
                    }
                }
            }
            catch (Exception exception)
            {
                MobileApp.Instance.LogException(exception);
            }
        }

        /// <summary>
        /// Fetches the confirmation by EmailId and ConfirmationId and rebuilds the display state.
        /// The purchase-only work (ad, account refresh, messages, analytics, rating prompt,
        /// geofence step, page tracking) runs only while PurchaseCompletion is true. The finally
        /// block always clears busy state, marks the load finished and refreshes every property.
        /// </summary>
        public async Task LoadTicketConfirmation()
        {
            IsBusy = true;
            // Clears the previous error so that only a failure from this attempt is kept.
            ServiceCallException = null;
            TicketConfirmationLoaded = false;

            try
            {
                ShowProgress("Loading...");
                var response = await _customerClient.ConfirmationAsync(EmailId, ConfirmationId);
                if (MobileApp.Instance.Settings.EnableDigitalFestivalPasses)
                {
                    _specialEventId = Account.Instance.CustomerSpecialEventInfo?.SpecialEventId ?? 0;
                }
                ShowLoadErrorLayout = false;
                // A null body or a confirmation number of 0 counts as not found: an alert is shown
                // and the page closes when it is dismissed.
                if (response.Data != null
                    && response.Data.Confirmation != 0)
                {
                    // The ad check uses the raw response and runs before the view model is
                    // rebuilt.
                    if (PurchaseCompletion)
                    {
                        await ShowAldevikAd(response.Data);
                    }
                    
                    ConfirmationViewModel = response.Data.ToViewModel();
                    Account.Instance.SaveTicketConfirmationLocally(response.Data);

                    if (response.Data.Bulletin != null)
                    {
                        TicketBulletin?.Stop();
                        TicketBulletin = new BulletinViewModel(null)
                        {
                            TalvabexBulletin = response.Data.Bulletin,
                            OnlyContent = true
                        };
                    }
                    FixBlankConfirmationDescription();

                    this.TheaterViewModel = TheaterViewModel.FromBasicTheater(response.Data.Theater);

                    // Purchase-only block. The account refresh runs before the later reads of
                    // Account.Instance in this block, such as HasDFBPasses and Customer.Id.
                    if(PurchaseCompletion)
                    {
                        await Account.Instance.RefreshAccountSummary(false);
                        MCPProgessInformation(TicketConfirmationViewModel.TicketConfirmation);
                        foreach(var showtime in TicketConfirmationViewModel.Showtimes)
                        {
                            // One message per showtime, carrying its movie id; two showtimes of
                            // the same movie send the same id twice.
                            WeakReferenceMessenger.Default.Send(new TicketPurchasedMessage(showtime.Showtime.MovieId));
                        }
                        // The special-event section shows only when festival passes are enabled
                        // and the confirmation is a special event. The pass summary fields are
                        // filled only when a matching special-event confirmation is returned.
                        if (MobileApp.Instance.Settings.EnableDigitalFestivalPasses && TicketConfirmationViewModel.TicketConfirmation.IsSpecialEvent)
                        {
                            ShowOscarsMovieWeekSection = TicketConfirmationViewModel.TicketConfirmation.IsSpecialEvent;
                            var specialEventConfirmation = await Account.Instance.GetSpecialEventConfirmation(TicketConfirmationViewModel.TicketConfirmation.Confirmation);
                            if(specialEventConfirmation != null)
                            {
                                IsOscarsMoviePassPurchase = true;
                                HasDFBPurchases = Account.Instance.HasDFBPasses;
                                OscarMovieImageUrl = specialEventConfirmation.CustomerSpecialEventInfo.ImageUrl;
                                SectionTitle = specialEventConfirmation.CustomerSpecialEventInfo.SpecialEventName;
                                TheaterName = specialEventConfirmation.CustomerSpecialEventInfo.TheaterName;
                                // Picks the word by quantity: 1 gives "1 Pass", 3 gives "3
                                // Passes", and 0 falls to the singular, giving "0 Pass".
                                TotalPasses = specialEventConfirmation.CustomerSpecialEventInfo.PassQuantity > 1 ? $"{specialEventConfirmation.CustomerSpecialEventInfo.PassQuantity} Passes" : $"{specialEventConfirmation.CustomerSpecialEventInfo.PassQuantity} Pass";
                            }
                            else {
                                IsOscarsMoviePassPurchase = false;
                            }
                            OscarsMovieWeekButtonText = TicketConfirmationViewModel.TicketConfirmation.SpecialEvent.CTAText;
                            OscarsMovieWeekImageUrl = TicketConfirmationViewModel.TicketConfirmation.SpecialEvent.SpecialEventBackgroundImage;
                            OscarsMovieWeekTitle = TicketConfirmationViewModel.TicketConfirmation.SpecialEvent.Title;
                            OscarsMovieWeekBody = TicketConfirmationViewModel.TicketConfirmation.SpecialEvent.Body;
                        }

                        var purchaseData = new Dictionary<string, string>();
                        
                        if (Account.Instance.IsLoggedIn)
                        {
                            // Signed-in purchases are keyed by customer id; guest checkouts use
                            // the literal "Guest".
                            purchaseData.Add("CustomerId", Account.Instance.Customer.Id.ToString());
                        }
                        else
                        {
                            purchaseData.Add("CustomerId", "Guest");
                        }

                        purchaseData.Add("TotalTransactionAmount", TicketConfirmationViewModel.TicketConfirmation?.Amount.ToString());
                        // Math.Round with no mode rounds halves to even, so 12.5 reports 12 and
                        // 13.5 reports 14. A missing confirmation reports 0.
                        purchaseData.Add("Purchase Completed", Math.Round(TicketConfirmationViewModel.TicketConfirmation?.Amount ?? 0).ToString());
                        
                        Analytics.MeasureEvent("Purchase", purchaseData);
                        Analytics.MeasureECommerce(ECommerceHelper.CreateECommerceTransaction(response.Data));
                        // The purchase-completed call is not awaited, so loading continues without
                        // waiting for it.
                        _facebook?.PurchaseCompletedAsync(response.Data);

                        // Invoke System Rate App
                        var ratingService = ServiceHelper.GetService<IRatingMgr>();
                        // The rating service may not be registered, in which case the prompt is
                        // skipped.
                        if (ratingService != null)
                        {
                            await ratingService.PurchaseComplete();
                        }
                        
                        // Reads the flag that CheckPermissions stores after a second-level
                        // location grant; without it the geofence step is not attempted.
                        var isLocationPermissionGranted = Preferences.Get("userAllowedSecondLocationPermission", false);
                        MobileApp.Instance.TraceInfo(
                            "GEOFENCE",
                            $"Background Location Enabled: {isLocationPermissionGranted}", 
                            "GeofenceTracer.txt",
                            true);
                        if (isLocationPermissionGranted)
                        {
                            await RegisterConfirmationGeofence(TicketConfirmationViewModel.TicketConfirmation);
                        }

                        // Purchase tracking happens only here. OnTicketConfirmationUpdated clears
                        // PurchaseCompletion and tracks refunds itself.
                        TrackTealiumPageEvents();
                    }

                    // Instructions show only when both title and description are non-empty.
                    // Otherwise the flag goes false, and any older texts remain but are hidden.
                    if (!string.IsNullOrEmpty(TicketConfirmationViewModel.TicketConfirmation?.TheaterSpecificInstructions?.Description) && !string.IsNullOrEmpty(TicketConfirmationViewModel.TicketConfirmation?.TheaterSpecificInstructions?.Title))
                    {
                        this.HasTheaterSpecificInstructions = true;
                        TheaterSpecificInstructions = TicketConfirmationViewModel.TicketConfirmation.TheaterSpecificInstructions.Description;
                        TheaterSpecificTitle = TicketConfirmationViewModel.TicketConfirmation.TheaterSpecificInstructions.Title;
                    }
                    else
                    {
                        this.HasTheaterSpecificInstructions = false;
                    }

                    if (!string.IsNullOrEmpty(TicketConfirmationViewModel.TicketConfirmation?.TheaterGuidelinesInstructions?.Description) && !string.IsNullOrEmpty(TicketConfirmationViewModel.TicketConfirmation?.TheaterGuidelinesInstructions?.Title))
                    {
                        this.HasTheaterGuidelinesInstructions = true;
                        TheaterGuidelinesInstructions = TicketConfirmationViewModel.TicketConfirmation.TheaterGuidelinesInstructions.Description;
                        TheaterGuidelinesInstructionsHtml = HtmlHelper.CreateHtmlSource(TheaterGuidelinesInstructions, 14);
                        TheaterGuidelinesTitle = TicketConfirmationViewModel.TicketConfirmation.TheaterGuidelinesInstructions.Title;
                    }
                    else
                    {
                        this.HasTheaterGuidelinesInstructions = false;
                    }
                }
                else
                {
                    ShowAlert("Load Ticket Confirmation",
                              () => { Close(); },
                              "Unable to load Ticket Confirmation at this time.",
                              "OK");
                }
            }
            catch (Exception e)
            {
                // Right after checkout the failure shows the inline error layout, from which
                // RetryLoadTicketConfirmation reloads; in other cases the shared exception handler
                // reports it.
                ServiceCallException = e;
                if (PurchaseCompletion)
                {
                    ShowLoadErrorLayout = true;
                }
                else
                {
                    HandleException(e, "Loading Ticket Confirmation");
                }
            }
            finally
            {
                DismissProgress();
                IsBusy = false;
                TicketConfirmationLoaded = true;
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// Reloads with the same EmailId, ConfirmationId and PurchaseCompletion, so a successful
        /// retry after checkout still runs the purchase-only steps.
        /// </summary>
        [RelayCommand]
        async Task RetryLoadTicketConfirmation()
        {
            await LoadTicketConfirmation();
        }
        [RelayCommand]
        async Task SendTextMyTickets()
        {
            if (!IsTextTicketsEnabled)
            {
                return;
            }
            string email = TicketConfirmationViewModel.TicketConfirmation?.Email;
            var textMyTicketsPopupPage = new TextMyTicketsPopupPage()
            {
                BindingContext = new TextMyTicketsPopupViewModel(email, ConfirmationId)
            };
            if (MopupService.Instance.PopupStack.Count == 0)
            {
                await MopupService.Instance.PushAsync(textMyTicketsPopupPage);
            }
        }
        [RelayCommand]
        async Task ShowDetail()
        {
            try
            {
                if (TicketConfirmationViewModel.TicketConfirmation != null)
                {
                    await Navigate<TicketConfirmationDetailViewModel, TicketConfirmationDetailViewModel.Parameters>(
                        new TicketConfirmationDetailViewModel.Parameters
                        {
                            TicketConfirmation = TicketConfirmationViewModel.TicketConfirmation
                        }, true);
                }
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }
        /// <summary>
        /// With the refund web view enabled, it opens the in-app refund page for the confirmation
        /// and the first showtime's id, which is null when there are no showtimes. Otherwise it
        /// opens the external refund URL, sends a refund message and closes this page.
        /// </summary>
        [RelayCommand]
        async Task Refund()
        {
            try
            {
                if(MobileApp.Instance.Settings.EnableRefundWebView)
                {
                    if (this.TicketConfirmationViewModel.TicketConfirmation != null)
                    {
                        ConfirmationShowtime confirmationShowtime = this.TicketConfirmationViewModel.TicketConfirmation.Showtimes?.FirstOrDefault();
                        var parameters = new RefundTicketsViewModel.Parameters
                        {
                            ConfirmationNumber = this.TicketConfirmationViewModel.TicketConfirmation.Confirmation,
                            ShowtimeId = confirmationShowtime?.ShowTimeId.ToString(),
                        };

                        // Already inside a modal stack, the page is pushed onto it; otherwise a
                        // new modal is opened.
                        if (InModalNavigation)
                        {
                            await Navigate<RefundTicketsViewModel, RefundTicketsViewModel.Parameters>(parameters, true);
                        }
                        else
                        {
                            await NavigateModal<RefundTicketsViewModel, RefundTicketsViewModel.Parameters>(parameters, true);
                        }
                    }
                        
                }
                else
                {
                    await Browser.Default.OpenAsync(MobileApp.Instance.Settings.RefundTicketsURL, BrowserLaunchMode.External);
                    WeakReferenceMessenger.Default.Send(new TicketRefundMessage());
                    await Close();
                }
            }
            catch(Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }

        }
        /// <summary>
        /// Does nothing for refunds or orders without showtimes. Only the first showtime is passed
        /// on, with an empty mini list, and the modal choice here uses the navigation service's
        /// ModalNavigationExists instead of InModalNavigation.
        /// </summary>
        [RelayCommand]
        async Task QRCodeSelected()
        {
            try
            {
                if (!this.TicketConfirmationViewModel.IsRefund)
                {
                    var confirmationShowtimeViewModel = TicketConfirmationViewModel.Showtimes.FirstOrDefault();
                    var confirmationShowtimeMiniViewModels = new List<ConfirmationShowtimeMiniViewModel>();
                    
                    if (confirmationShowtimeViewModel != null)
                    {
                        var parameters = new TicketBarcodeScanViewModel.Parameter
                        {
                            ConfirmationNumber = TicketConfirmationViewModel.TicketConfirmation.Confirmation,
                            OrderNumber = TicketConfirmationViewModel.TicketConfirmation.OrderNumber,
                            ShowTimeId = confirmationShowtimeViewModel.Showtime.ShowTimeId,
                            ShowtimeDate = confirmationShowtimeViewModel.Showtime.StartTime,
                            ConfirmationShowtimeMiniViewModels = confirmationShowtimeMiniViewModels,
                            SelectedTicketType = TicketBarcodeScanViewModel.TicketType.MovieTicket,
                            HoldScreenBrightness = BrightenScreen,
                        };

                        if (_navService.ModalNavigationExists)
                        {
                            await Navigate<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameters, true);
                        }
                        else
                        {
                            await NavigateModal<TicketBarcodeScanViewModel, TicketBarcodeScanViewModel.Parameter>(parameters, true);
                        }
                    }
                }
   
            }
            catch(Exception e)
            {
                MobileApp.Instance.LogException(e);
            }

        }
        /// <summary>
        /// Opens the terms URL from settings in the in-app about page, always with a non-modal
        /// push.
        /// </summary>
        [RelayCommand]
        async Task TermsAndConditions()
        {
            await Navigate<AboutDetailViewModel, AboutDetailViewModel.Parameters>(new AboutDetailViewModel.Parameters
            {
                AboutUrl = MobileApp.Instance.Settings.AppTermsConditionsUrl,
                AboutTitle = "Lanrovo Terms and Conditions"
            }, true);
        }
        /// <summary>
        /// Opens the subscription info URL from settings in a basic web view.
        /// </summary>
        [RelayCommand]
        async Task LearnMore()
        {
            var basicWebViewModelParameters = new BasicWebViewModel.Parameters
            {
                WebUrl = MobileApp.Instance.Settings.McpMoreInfoURL
            };
            await Navigate<BasicWebViewModel, BasicWebViewModel.Parameters>(basicWebViewModelParameters, true);
        }
        /// <summary>
        /// Passes _specialEventId, which is 0 unless a load with festival passes enabled found
        /// special-event info on the account.
        /// </summary>
        [RelayCommand]
        async Task BackToSeries()
        {
            var parameters = new DFBOscarWeekPassesViewModel.Parameters
            {
                SpecialEventId = _specialEventId
            };
            if (InModalNavigation)
            {
                await Navigate<DFBOscarWeekPassesWebViewModel, DFBOscarWeekPassesViewModel.Parameters>(parameters, true);
            }
            else
            {
                await NavigateModal<DFBOscarWeekPassesWebViewModel, DFBOscarWeekPassesViewModel.Parameters>(parameters, true);
            }
        }

        private Bulletin CreateMockBulletin()
        {
            return new Bulletin
            {
                Type = BulletinType.Information,
                Title = "Movies Contact-Free!",
                Description = "Simply scan your QR code at the ticket podium. Pay with your phone at the concession stand plus Lanrovo Movie Rewards members can get their receipt digitally.",
                CTAButtonText = "Learn More",
                CTAButtonLinkUrl = "https://www.lanrovo.com"
            };
        }

        /// <summary>
        /// True only when the tier progress message exists and both its title and description
        /// contain non-whitespace text.
        /// </summary>
        private bool HasTierProgressMessage(TicketConfirmation ticketConfirmation)
        {
            if (ticketConfirmation?.SubscriptionsTierProgressMessage != null)
            {
                
                if (!string.IsNullOrWhiteSpace(ticketConfirmation?.SubscriptionsTierProgressMessage?.Title) &&
                    !string.IsNullOrWhiteSpace(ticketConfirmation?.SubscriptionsTierProgressMessage?.Description))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs only during purchase-completion loads, so the progress panel never appears when an
        /// existing order is reopened.
        /// </summary>
        private void MCPProgessInformation(TicketConfirmation ticketConfirmation)
        {
            this.ShowMCPProgressPanel = HasTierProgressMessage(ticketConfirmation);

            if (this.ShowMCPProgressPanel)
            {
                this.MCPSubscriptionsTierProgressMessage = ticketConfirmation?.SubscriptionsTierProgressMessage;
            }
        }

        /// <summary>
        /// Builds a chain of callbacks that runs only when the enrollment card invokes it: agreeing
        /// to enroll opens verification in enrollment mode, and a successful verification opens the
        /// confirmation page with the manage-devices button hidden.
        /// </summary>
        private MFAEnableCardViewModel.Parameter GetMFAEnableCardViewModelParameter()
        {
            MFAEnrollmentViewModel.Parameters agreeToMFACompletionHandler = new MFAEnrollmentViewModel.Parameters
            {
                AgreeToMFACompletionHandler = async () =>
                {
                    MFAVerifyViewModel.Parameters mFAVerifyCompletionHandler = new MFAVerifyViewModel.Parameters()
                    {
                        verifyMode = MFAVerifyMode.DuringEnrollment,
                        CompletionHandler = async () =>
                        {
                            await Navigate<MFAConfirmationViewModel, MFAConfirmationViewModel.Parameters>(new MFAConfirmationViewModel.Parameters()
                            {
                                ShowManageDevicesButton = false
                            }, true);
                        },
                    };
                    // The verify page is pushed onto an existing modal stack or opened as a new
                    // modal, the same rule Refund uses.
                    if (InModalNavigation)
                    {
                        await Navigate<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(mFAVerifyCompletionHandler, true);
                    }
                    else
                    {
                        await NavigateModal<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(mFAVerifyCompletionHandler, true);
                    }

                }
            };

            return new MFAEnableCardViewModel.Parameter
            {
                MFAEnrollmentViewModelParameters = agreeToMFACompletionHandler
            };
         }

        /// <summary>
        /// Navigates to the confirmation's deep link and records the click after the navigation
        /// completes; without flexible content nothing happens.
        /// </summary>
        [RelayCommand]
        async Task NavigateToFlexibleContentLink()
        {
            if (TicketConfirmationViewModel is not null && TicketConfirmationViewModel.HasFlexibleContent)
            {
                await Navigate(TicketConfirmationViewModel.TicketConfirmation.FlexibleContentDeepLinkurl);
                TrackFlexibleContentCLicked();
            }
        }

        /// <summary>
        /// Records the click twice: once as a navigation click in the main analytics and once as a
        /// link_click event for the promo block.
        /// </summary>
        void TrackFlexibleContentCLicked()
        {
            TrackNavigationClick(AnalyticsScreenNames.ConfirmationPromo);

            var data = new Dictionary<string, object>();
            data.SafeAdd("link_name", "promo_block");
            data.SafeAdd("link_category", "confirmation_promo");
            TealiumService.TrackEvent("link_click", data);
        }
    }
}
