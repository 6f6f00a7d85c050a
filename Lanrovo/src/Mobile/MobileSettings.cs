/*
 * Exposes the mobile app's remote configuration as typed, read-only properties over a list of
 * name/value settings. Update swaps in a new settings list, works out which names were added,
 * changed or removed, logs each difference and raises SettingChanged for it, then rebuilds
 * WebViewIgnorablePaths. Every property re-runs a case-insensitive lookup on each read and
 * converts the stored string to its type. A missing or unconvertible value falls back to a
 * default. Callers therefore always see the most recently applied list, with no caching between
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile
{
    public class MobileSettings
    {
        /// <summary>
        /// Fallback values, used when a setting is absent or its text cannot be converted to the
        /// property's type; 300 seconds is five minutes.
        /// </summary>
        private const int DEFAULT_HOUSEKEEPING_DELAY_SECONDS = 300;
        private const int DEFAULT_TOUCH_ID_EXPIRE_MINUTES = 60;
        private const int DEFAULT_CHECK_AVAILABILTY_EXPIRE_MINUTES = 60;
        private const int DEFAULT_SHOWTIME_CUTOFF_MINUTES = 20;
        private const int DEFAULT_VRSHOWTIME_CUTOFF_MINUTES = 1;
        private const int DEFAULT_LOYALTY_REBRANDING_ANNOUNCEMENT_MAX_VIEWS = 30;
        /// <summary>
        /// Kept as text and returned unparsed by PointExpirationDisplayStartDate; the caller must
        /// parse it.
        /// </summary>
        private const string DEFAULT_POINT_EXPIRATION_DISPLAY_START_DATE = "1/1/2019";
        private const string DEFAULT_GUEST_SERVICE_OPTIONS_URL = "https://www.movietheater.example/guest-services";
        private const string DEFAULT_DONT_SELL_MY_PERSONAL_INFO_URL = "https://www.movietheater.example/my-personal-information";
        private const string DEFAULT_REFUND_TICKETS_URL = "https://www.movietheater.example/refund-request";
        private const string DEFAULT_REFUND_TICKETS_WITH_CONFIRMATION_NUMBER_URL = "https://www.movietheater.example/Refund";
        private const string DEFAULT_GIFT_CARD_BALANCE_URL = "https://www.movietheater.example/giftcards";
        private const string DEFAULT_MCP_MORE_INFO_URL = "https://www.movietheater.example/faqs";
        private const string DEFAULT_PRIVATE_EVENTS_URL = "https://www.movietheater.example/private-events";
        private const string DEFAULT_MERCHANDISE_URL = "https://shop.movietheater.example";
        private const string DEFAULT_TIER_PROGRESS_WEBVIEW_URL = @"https://www.movietheater.example/movie-rewards/tier-progress/mobile";
        private const string DEFAULT_EDIT_DEFAULT_PAYMENT_WEBVIEW_URL = @"https://www.movietheater.example/account/profile/paymentmethod/mobile";
        private const string DEFAULT_HOME_DELIVERY_SERVICES_WEBVIEW_URL = @"https://www.movietheater.example/food-drink/delivery?ismobileappcontext=true";
        private const string DEFAULT_LOYALTY_BADGES_WEBVIEW_URL = "https://www.movietheater.example/loyalty-badges/mobile";
        private const string DEFAULT_FAQ_SMS_URL = @"https://www.movietheater.example/faqs/sms-texts-faqs?isMobileAppContext=true";
        /// <summary>
        /// 3000 milliseconds is three seconds for each of the two timeouts.
        /// </summary>
        private const int DEFAULT_MOVIE_RECOMMENDATIONS_TIMEOUT_MILLISECONDS = 3000;
        private const int DEFAULT_TRENDING_MOVIES_TIMEOUT_MILLISECONDS = 3000;
        /// <summary>
        /// One path; the setting may hold several, separated by '|', as split in Update.
        /// </summary>
        private const string DEFAULT_WEBVIEW_IGNORABLE_PATHS_STR = "/fpc/fpcset.html";
        private const string DEFAULT_CS_PHONE_NUMBER = "1-800-555-0100";
        private const string DEFAULT_CS_PHONE_NUMBER_VANITY = "1-800-LANROVO";
        /// <summary>
        /// 1440 minutes is 24 × 60, one day.
        /// </summary>
        private const int DEFAULT_PUSH_TOKEN_EXPIRATION_MINUTES = 1440;
        private const int DEFAULT_RSA_KEY_SIZE = 2048;
        private const string DEFAULT_RSA_PUBLIC_KEY = "";
        private const int DEFAULT_NUM_OF_SHOWDATES_TO_DISPLAY = 60;
        /// <summary>
        /// An instance readonly field rather than const, because a DateTime cannot be a
        /// compile-time constant; ShowMCPWelcome30DaysEffectiveDate falls back to it.
        /// </summary>
        private readonly DateTime DEFAULT_SHOW_MCP_WELCOME_30_DAYS_DATE = new DateTime(2022, 1, 1);
        private const bool DEFAULT_ENABLE_SHARE_SHOWTIMES = false;
        private const bool DEFAULT_ENABLE_MFA_ENROLLMENT_AT_SIGN_IN = false;
        /// <summary>
        /// Readonly instance field, read through this in InAppMessagePollingDelayMinutes.
        /// </summary>
        private readonly int DEFAULT_INAPP_MESSAGE_POLLING_DELAY_MINUTES = 5;
        private const bool DEFAULT_ENABLE_EMBEDDED_VIDEO_PLAYER = true;
        private const bool DEFAULT_ENABLE_UPSELL_SIAT_VIEW = true;
        private const bool DEFAULT_ENABLE_REWARD_PROGRESS_BAR_VIEW = true;
        private const bool DEFAULT_ENABLE_BULLETIN_VIEW = true;
        private const bool DEFAULT_ENABLE_TALVABEX_PLATINUM_GRADIENT_VIEW = true;
        private const bool DEFAULT_ENABLE_HOME_PAGE_PROMO_ADS_VIEW = true;
        private const bool DEFAULT_ENABLE_FEATURED_MOVIES_VIEW = true;
        private const bool DEFAULT_ENABLE_HOME_WATCH_LIST_VIEW = true;
        private const bool DEFAULT_ENABLE_GO_NOW_VIEW = true;
        private const bool DEFAULT_ENABLE_FEATURED_REWARD_SCROLLER_VIEW = true;
        /// <summary>
        /// Verbatim string holding HTML markup, with inner quotes doubled; MFAPhoneSMSHtmlText
        /// returns it as-is when the setting is absent.
        /// </summary>
        private readonly string DEFAULT_MFA_PHONE_SMS_HTML_TEXT = @"<strong>Phone SMS:</strong> Lanrovo will send you 1 SMS message per request. Message and data rates may apply. Text STOP to opt out of messages at any time. Visit our <a style=""color: #dd0000"" href=""https://www.movietheater.example/privacy-policy"">Privacy Policy</a> or <a style=""color: #dd0000"" href=""https://www.movietheater.example/faqs/two-factor-authentication-2fa-faqs"">SMS Terms and FAQ</a> for more information.";
        private const bool DEFAULT_ENABLE_PERFORMANCE_MONITORING_DATA_COLLECTION = true;
        private const int DEFAULT_BREADCRUMBING_LEVEL = 3;
        private const bool DEFAULT_ENABLE_HOT_MOVIE_VIEW = false;
        private const bool DEFAULT_ENABLE_REFUND_WEBVIEW = true;
        private const bool DEFAULT_ENABLE_VALID_COOKIES_CHECK = false;
        private const string DEFAULT_SMS_OPT_BACK_IN_TEXT = "If you've previously unsubscribed from SMS alerts, you must text START to 55555 to start receiving messages again";
        private const bool DEFAULT_ENABLE_GEOFENCE_MONITORING = false;
        private const int DEFAULT_GEOFENCE_SHOWTIME_WINDOW_MINUTE = 60;
        private const int DEFAULT_GEOFENCE_REGION_RADIUS_METERS = 100;
        private const bool DEFAULT_SHOW_ALDEVIK_AD_VIEW = false;
        private readonly string DEFAULT_DIGITAL_FESTIVAL_BADGES_PATH = "specialevent/mobile";
        private const bool DEFAULT_ENABLE_DIGITAL_FESTIVAL_BADGES = false;
        private const int DEFAULT_SPECIAL_EVENT_ID = 164535;
        private readonly string DEFAULT_FOOD_AND_DRINK_PATH = "food-and-drink/mobile";
        private readonly string DEFAULT_CONCESSION_ORDER_PATH = "concessions/onlineconcessions/mobile";
        private const bool DEFAULT_ENABLE_TEXT_TICKETS = true;

        /// <summary>
        /// Used only by Update, to log one debug line per detected change.
        /// </summary>
        private readonly ITalvabexTracer _tracer;
        /// <summary>
        /// Replaced wholesale by Update and never edited in place; every getter searches it again
        /// on each read.
        /// </summary>
        private ConfigSettings _settings;

        /// <summary>
        /// Raised once per detected difference during Update, after the new list is already in
        /// place.
        /// </summary>
        public event System.EventHandler<MobileSettingChangedArgs> SettingChanged;

        /// <summary>
        /// Empty until the first Update, not the default path, since only Update fills it.
        /// </summary>
        public List<string> WebViewIgnorablePaths { get; private set; } = new List<string>();

        /// <summary>
        /// Internal, so only code in this assembly creates instances; the getters see whatever the
        /// freshly constructed ConfigSettings holds until Update is called.
        /// </summary>
        internal MobileSettings(ITalvabexTracer tracer)
        {
            _tracer = tracer;
            _settings = new ConfigSettings();
        }

        /// <summary>
        /// Finds the setting by name ignoring case, then converts its string value to T. For
        /// example, HousekeepingDelaySeconds stored as "120" returns 120. If the setting is missing
        /// or holds "abc", the passed default 300 is returned. If no default is passed, default(T)
        /// is used: null for string, 0 for numbers, false for bool.
        /// </summary>
        private T GetSettingValue<T>(string settingName, T defaultValue = default(T))
        {
            // Names are compared after ToUpper, so "showtax" matches "ShowTax"; if the list holds
            // duplicates, Find returns the first.
            Lanrovo.Web.Umbraco.Mobile.ApiModels.ConfigSetting setting = _settings.Settings.Find(s => s.Name.ToUpper() == settingName.ToUpper());

            if (setting == null)
            {
                return defaultValue;
            }

            // Convert.ChangeType parses with the current culture, which matters for float values;
            // for bool it accepts "True" or "false" in any case but not "1" or "yes".
            try
            {
                // A null value yields null for a string T but throws for a value type, and the
                // catch below turns that into the default.
                return (T)Convert.ChangeType(setting.Value, typeof(T));
            }
            catch (Exception)
            {
            }

            // Reached only when the conversion threw; every conversion error is swallowed rather
            // than reported.
            return defaultValue;
        }

        /// <summary>
        /// Returns null when the setting is missing or its text does not parse, so callers must
        /// treat null as "not configured".
        /// </summary>
        private DateTime? GetSettingDateTimeValue(string settingName)
        {

            Lanrovo.Web.Umbraco.Mobile.ApiModels.ConfigSetting setting = _settings.Settings.Find(s => s.Name.ToUpper() == settingName.ToUpper());

            // DateTime.TryParse uses the current culture, so the same text can parse differently
            // on devices with different regional settings.
            if (setting != null && System.DateTime.TryParse(setting.Value, out var dateTime))
            {
                return dateTime;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup and parse as the nullable overload, but it yields the given fallback instead
        /// of null.
        /// </summary>
        private DateTime GetSettingDateTimeValue(string settingName, DateTime defaultDateTime)
        {

            Lanrovo.Web.Umbraco.Mobile.ApiModels.ConfigSetting setting = _settings.Settings.Find(s => s.Name.ToUpper() == settingName.ToUpper());

            if (setting != null && System.DateTime.TryParse(setting.Value, out var dateTime))
            {
                return dateTime;
            }
            else
            {
                return defaultDateTime;
            }
        }

        /// <summary>
        /// Compares the incoming list with the current one before replacing it. A name that is new
        /// yields a change with only NewValue set. A value that differs yields both values. A name
        /// no longer present yields only OldValue. Each change is then logged and raised as an
        /// event, and finally the ignorable web-view paths are rebuilt from the new list.
        /// </summary>
        public void Update(ConfigSettings newSettings)
        {
            // Changes are gathered before the swap, because the comparison needs the old list.
            var changes = new List<MobileSettingChangedArgs>();

            foreach (Lanrovo.Web.Umbraco.Mobile.ApiModels.ConfigSetting setting in newSettings.Settings)
            {
                // Matched case-insensitively, so renaming "ShowTax" to "SHOWTAX" with the same
                // value reports nothing.
                Lanrovo.Web.Umbraco.Mobile.ApiModels.ConfigSetting oldSetting = _settings.Settings.Find(s => s.Name.ToUpper() == setting.Name.ToUpper());

                if (oldSetting == null)
                {
                    // Name seen for the first time: OldValue stays unset.
                    changes.Add(new MobileSettingChangedArgs { SettingName = setting.Name, NewValue = setting.Value });
                }
                else if (oldSetting.Value != setting.Value)
                {
                    // String != compares ordinally and case-sensitively, so "true" to "True"
                    // counts as a change.
                    changes.Add(new MobileSettingChangedArgs { SettingName = setting.Name, OldValue = oldSetting.Value, NewValue = setting.Value});
                }
            }

            // Track settings that were removed
            var removedSettings = _settings.Settings.FindAll(s => newSettings.Settings.FirstOrDefault(x => x.Name == s.Name) == null);

            // Removed names carry only OldValue, leaving NewValue unset.
            foreach (var removedSetting in removedSettings)
            {
                changes.Add(new MobileSettingChangedArgs { SettingName = removedSetting.Name, OldValue = removedSetting.Value });
            }

            // The list is swapped before any event fires, so a handler reading a property gets the
            // new value.
            _settings = newSettings;

            // Events follow the order of the new list, then the removals. An exception thrown by a
            // handler leaves Update, which skips the later events and the path rebuild.
            foreach (var change in changes)
            {
                _tracer.TraceDebug("MobileApp", $"Setting {change.SettingName} changed, Old Value \"{change.OldValue}\", New Value \"{change.NewValue}\"");
                // The null-conditional call makes having no subscribers harmless.
                SettingChanged?.Invoke(this, change);
            }

            // Rebuilt only after the events, so a handler reading WebViewIgnorablePaths during
            // SettingChanged still sees the previous list.
            string webViewIgnorablePaths= GetSettingValue<string>("WebViewIgnorablePaths", DEFAULT_WEBVIEW_IGNORABLE_PATHS_STR);
            // "/a|/b" gives two entries. Segments are not trimmed, and empty ones are kept, so
            // "/a||/b" gives three entries, one of them empty.
            WebViewIgnorablePaths = webViewIgnorablePaths.Split('|').ToList<string>() ;
        }

        /// <summary>
        /// Each property below performs a fresh lookup on every read. Where no default is given, an
        /// absent value reads as null, 0 or false.
        /// </summary>
        public string OverrideServiceAddress => GetSettingValue<string>("OverrideServiceAddress");
        public string AboutUsUrl => GetSettingValue<string>("AboutUsUrl");
        public string FaqUrl => GetSettingValue<string>("FaqUrl");
        /// <summary>
        /// The address that answers with the caller's public IP address (About App); none set
        /// means no lookup.
        /// </summary>
        public string PublicIPAddressUrl => GetSettingValue<string>("PublicIPAddressUrl");
        public string FaqSmsUrl => GetSettingValue<string>("FaqSmsUrl", DEFAULT_FAQ_SMS_URL);
        /// <summary>
        /// The key looked up is the string shown, which is spelled differently from the property
        /// name; renaming either must keep the key text.
        /// </summary>
        public string MppaUrl => GetSettingValue<string>("MpaaUrl");
        public string TermsUrl => GetSettingValue<string>("TermsUrl");
        public string RewardDisclaimerUrl => GetSettingValue<string>("RewardDisclaimerUrl");
        /// <summary>
        /// Float parsed with the current culture. Reads 0 when absent or when it does not parse.
        /// </summary>
        public float LanrovoLatitude1 => GetSettingValue<float>("LanrovoLatitude1");
        public float LanrovoLongitude1 => GetSettingValue<float>("LanrovoLongitude1");
        /// <summary>
        /// The value is in seconds.
        /// </summary>
        public int HousekeepingDelaySeconds => GetSettingValue<int>("HousekeepingDelaySeconds", DEFAULT_HOUSEKEEPING_DELAY_SECONDS);
        public string ConnectionsRewardShareUrl => GetSettingValue<string>("ConnectionsRewardShareUrl");
        public string ConnectionsBannerUrl => GetSettingValue<string>("ConnectionsBannerUrl");
        public int TouchIdExpireMinutes => GetSettingValue<int>("TouchIdExpireMinutes", DEFAULT_TOUCH_ID_EXPIRE_MINUTES);
        public int ShowtimeCutoffMinutes => GetSettingValue<int>("ShowtimeCutoffMinutes", DEFAULT_SHOWTIME_CUTOFF_MINUTES);
        public int VRShowtimeCutoffMinutes => GetSettingValue<int>("VRShowtimeCutoffMinutes", DEFAULT_VRSHOWTIME_CUTOFF_MINUTES);
        public int CheckAvailabilityExpireMinutes => GetSettingValue<int>("CheckAvailabilityExpireMinutes", DEFAULT_CHECK_AVAILABILTY_EXPIRE_MINUTES);
        /// <summary>
        /// False when absent or when the text is not a boolean word.
        /// </summary>
        public bool ShowTax => GetSettingValue<bool>("ShowTax", false);
        public string AppTermsConditionsUrl => GetSettingValue<string>("AppTermsConditionsUrl");
        /// <summary>
        /// Null rather than a default date when the setting is missing or unparseable.
        /// </summary>
        public DateTime? AppTermsConditionsLastModified => GetSettingDateTimeValue("AppTermsConditionsLastModified");
        public string PrivacyPolicyUrl => GetSettingValue<string>("PrivacyPolicyUrl");
        public DateTime? PrivacyPolicyLastModified => GetSettingDateTimeValue("PrivacyPolicyLastModified");
        public string OnlineCodeInstructionsEmailAndroidUrl => GetSettingValue<string>("OnlineCodeInstructionsEmailAndroidUrl");
        public string OnlineCodeInstructionsEmailiOSUrl => GetSettingValue<string>("OnlineCodeInstructionsEmailiOSUrl");
        public string MinimumIosAppVersion => GetSettingValue<string>("MinimumIosAppVersion");
        public string MinimumDroidAppVersion => GetSettingValue<string>("MinimumDroidAppVersion");
        public string LatestIosAppVersion => GetSettingValue<string>("LatestIosAppVersion");
        public string LatestDroidAppVersion => GetSettingValue<string>("LatestDroidAppVersion");
        public string GiftCardsMobileViewURL => GetSettingValue<string>("GiftCardsMobileViewURL");
        public string GiftCardsPurchaseURL => GetSettingValue<string>("GiftCardsPurchaseURL");

        /// <summary>
        /// Default given inline instead of through a constant.
        /// </summary>
        public string SubscriptionsProgramName => GetSettingValue<string>("SubscriptionsProgramName", "Movie Club");

        public string OverlayVideoUrl => GetSettingValue<string>("OverlayVideoUrl");
        public string ExceptionsLogger => GetSettingValue<string>("ExceptionsLogger");
        public string VRTermsUrl => GetSettingValue<string>("VRTermsUrl");
        public string WhatIsVoidUrl => GetSettingValue<string>("WhatIsVoidUrl");

        public string FoodAndDrinkPath => GetSettingValue<string>("FoodAndDrinkPath", DEFAULT_FOOD_AND_DRINK_PATH);

        public string ConcessionsOrderPath => GetSettingValue<string>("ConcessionsOrderPath", DEFAULT_CONCESSION_ORDER_PATH);

        public int LoyaltyRebrandingAnnouncementMaxViews => GetSettingValue<int>("LoyaltyRebrandingAnnouncementMaxViews", DEFAULT_LOYALTY_REBRANDING_ANNOUNCEMENT_MAX_VIEWS);
        /// <summary>
        /// Returned as raw text; nothing here checks that it is a valid date.
        /// </summary>
        public string PointExpirationDisplayStartDate => GetSettingValue<string>("PointExpirationDisplayStartDate", DEFAULT_POINT_EXPIRATION_DISPLAY_START_DATE);
        public string GuestServiceOptionsUrl => GetSettingValue<string>("GuestServiceOptionsUrl", DEFAULT_GUEST_SERVICE_OPTIONS_URL);
        public string DontSellMyPersonalInfoUrl => GetSettingValue<string>("DontSellMyPersonalInfoUrl", DEFAULT_DONT_SELL_MY_PERSONAL_INFO_URL);
        public string RefundTicketsURL => GetSettingValue<string>("RefundTicketsURL", DEFAULT_REFUND_TICKETS_URL);
        public string RefundTicketsWithConfirmationNumberURL => GetSettingValue<string>("RefundTicketsWithConfirmationNumberURL", DEFAULT_REFUND_TICKETS_WITH_CONFIRMATION_NUMBER_URL);
        public string GiftCardBalanceURL => GetSettingValue<string>("GiftCardBalanceURL", DEFAULT_GIFT_CARD_BALANCE_URL);


        public bool UseWebTicketSelector => GetSettingValue<bool>("UseWebTicketSelector", false);
        public bool ShowGiftCard => GetSettingValue<bool>("ShowGiftCard", false);

        /// <summary>
        /// Looked up under the key CustomerServicePhoneNumber, not the property name.
        /// </summary>
        public string CSPhoneNumber => GetSettingValue<string>("CustomerServicePhoneNumber", DEFAULT_CS_PHONE_NUMBER);

        public string CSPhoneNumberVanity => GetSettingValue<string>("CustomerServicePhoneNumberVanity", DEFAULT_CS_PHONE_NUMBER_VANITY);

        public string PrivateEventsURL => GetSettingValue<string>("PrivateEventsURL", DEFAULT_PRIVATE_EVENTS_URL);
        public string MerchandiseURL => GetSettingValue<string>("MerchandiseURL", DEFAULT_MERCHANDISE_URL);
        public int SpecialEventId => GetSettingValue<int>("SpecialEventId", DEFAULT_SPECIAL_EVENT_ID);
        public int MovieRecommendationsTimeoutMilliseconds => GetSettingValue<int>("MovieRecommendationsTimeoutMilliseconds", DEFAULT_MOVIE_RECOMMENDATIONS_TIMEOUT_MILLISECONDS);

        public int TrendingMoviesTimeoutMilliseconds => GetSettingValue<int>("TrendingMoviesTimeoutMilliseconds", DEFAULT_TRENDING_MOVIES_TIMEOUT_MILLISECONDS);

        /// <summary>
        /// No default passed, so an absent setting means false.
        /// </summary>
        public bool EnableDirectPause => GetSettingValue<bool>("EnableDirectPause");
        public int PushTokenExpirationMinutes => GetSettingValue<int>("PushTokenExpirationMinutes", DEFAULT_PUSH_TOKEN_EXPIRATION_MINUTES);
        public bool ShowStoreCredit => GetSettingValue<bool>("ShowStoreCredit");
        public bool WatchListActive => GetSettingValue<bool>("WatchListActive");
        /// <summary>
        /// Defaults to true: an integration stays on unless a setting explicitly turns it off.
        /// </summary>
        public bool EnableFacebookAPI => GetSettingValue<bool>("EnableFacebookAPI", true);
        public bool EnableIterableAPI => GetSettingValue<bool>("EnableIterableAPI", true);
        public bool EnableRecommendationEngine => GetSettingValue<bool>("EnableRecommendationEngine", false);
        public bool EnableTealiumSDK => GetSettingValue<bool>("EnableTealiumSDK", true);
        public bool EnableShowtimeTimezoneLookup => GetSettingValue<bool>("EnableShowtimeTimezoneLookup", true);
        public bool EnableRequestTrackingAuthorization => GetSettingValue<bool>("EnableRequestTrackingAuthorization", true);

        public bool EnableShareShowTimes => GetSettingValue<bool>("EnableShareShowTimes", DEFAULT_ENABLE_SHARE_SHOWTIMES);

        public bool EnableChangeMembership => GetSettingValue<bool>("EnableChangeMembership", false);
        public bool EnableSIAT => GetSettingValue<bool>("EnableSIAT", false);
        public bool EnableMFAEnrollmentAtSignIn => GetSettingValue<bool>("EnableMFAEnrollmentAtSignIn", DEFAULT_ENABLE_MFA_ENROLLMENT_AT_SIGN_IN);

        public bool EnableEmbeddedVideoPlayer => GetSettingValue<bool>("EnableEmbeddedVideoPlayer", DEFAULT_ENABLE_EMBEDDED_VIDEO_PLAYER);
        public bool EnableMobileRegistrationServiceCalls => GetSettingValue<bool>("EnableMobileRegistrationServiceCalls", false);

        public bool EnableCustomerClientCaching => GetSettingValue<bool>("EnableCustomerClientCaching", false);

        public bool EnableLoyaltyClientCaching => GetSettingValue<bool>("EnableLoyaltyClientCaching", false);

        public bool EnableSubscriptionsClientCaching => GetSettingValue<bool>("EnableSubscriptionsClientCaching", false);

        public bool EnableOptimizedCacheCalls => GetSettingValue<bool>("EnableOptimizedCacheCalls", false);

        public bool ShowLoyaltyBadges => GetSettingValue<bool>("ShowLoyaltyBadges", false);
        public string LoyaltyBadgesURL => GetSettingValue<string>("LoyaltyBadgesURL", DEFAULT_LOYALTY_BADGES_WEBVIEW_URL);
        /// <summary>
        /// The value is a key length in bits; 2048 when absent.
        /// </summary>
        public int RsaKeySize => GetSettingValue<int>("RsaKeySize", DEFAULT_RSA_KEY_SIZE);
        public string RsaPublicKey => GetSettingValue<string>("RsaPublicKey", DEFAULT_RSA_PUBLIC_KEY);
        public int NumberOfShowDatesToDisplay => GetSettingValue<int>("NumberOfShowDatesToDisplay", DEFAULT_NUM_OF_SHOWDATES_TO_DISPLAY);

        public string McpMoreInfoURL => GetSettingValue<string>("MCPMoreInfoURL", DEFAULT_MCP_MORE_INFO_URL);
        public bool EnableMCP => GetSettingValue<bool>("EnableMCP", false);
        public int BreadcrumbingLevel => GetSettingValue<int>("BreadcrumbingLevel", DEFAULT_BREADCRUMBING_LEVEL);
        /// <summary>
        /// Unlike the nullable date properties, this one never returns null; it uses the default
        /// field instead.
        /// </summary>
        public DateTime ShowMCPWelcome30DaysEffectiveDate => GetSettingDateTimeValue("ShowMCPWelcome30DaysEffectiveDate", DEFAULT_SHOW_MCP_WELCOME_30_DAYS_DATE);

        public bool EnableUpsellSIATView => GetSettingValue<bool>("EnableUpsellSIATView", DEFAULT_ENABLE_UPSELL_SIAT_VIEW);
        public bool EnableRewardProgressBarView => GetSettingValue<bool>("EnableRewardProgressBarView", DEFAULT_ENABLE_REWARD_PROGRESS_BAR_VIEW);
        public bool EnableBulletinView => GetSettingValue<bool>("EnableBulletinView", DEFAULT_ENABLE_BULLETIN_VIEW);
        public bool EnableTalvabexPlatinumGradientView => GetSettingValue<bool>("EnableTalvabexPlatinumGradientView", DEFAULT_ENABLE_TALVABEX_PLATINUM_GRADIENT_VIEW);
        public bool EnableHomePagePromoAdsView => GetSettingValue<bool>("EnableHomePagePromoAdsView", DEFAULT_ENABLE_HOME_PAGE_PROMO_ADS_VIEW);
        public bool EnableFeaturedMoviesView => GetSettingValue<bool>("EnableFeaturedMoviesView", DEFAULT_ENABLE_FEATURED_MOVIES_VIEW);
        public bool EnableHomeWatchListView => GetSettingValue<bool>("EnableHomeWatchListView", DEFAULT_ENABLE_HOME_WATCH_LIST_VIEW);
        public bool EnableGoNowView => GetSettingValue<bool>("EnableGoNowView", DEFAULT_ENABLE_GO_NOW_VIEW);
        public bool EnableFeaturedRewardsScrollerView => GetSettingValue<bool>("EnableFeaturedRewardsScrollerView", DEFAULT_ENABLE_FEATURED_REWARD_SCROLLER_VIEW);
        public bool EnableSeatSwap => GetSettingValue<bool>("EnableSeatSwap");
        /// <summary>
        /// Constant false; no setting is read, so configuration cannot switch it on.
        /// </summary>
        public bool EnablePerformanceMonitoringDataCollection { get => false; } 

        public bool EnableMFA_SMS => GetSettingValue<bool>("EnableMFA_SMS", false);
        public bool EnableTextTickets => GetSettingValue<bool>("EnableTextTickets", DEFAULT_ENABLE_TEXT_TICKETS);
        public string MFAPhoneSMSHtmlText => GetSettingValue<string>("MFAPhoneSMSHtmlText", DEFAULT_MFA_PHONE_SMS_HTML_TEXT);
        public bool EnableHotMovieView => GetSettingValue<bool>("EnableHotMovieView", DEFAULT_ENABLE_HOT_MOVIE_VIEW);

        public bool EnableRefundWebView => GetSettingValue<bool>("EnableRefundWebView", DEFAULT_ENABLE_REFUND_WEBVIEW);

        public bool EnableValidCookiesCheck => GetSettingValue<bool>("EnableValidCookiesCheck", DEFAULT_ENABLE_VALID_COOKIES_CHECK);

        public string SMSOptBackInText => GetSettingValue<string>("SMSOptBackInText", DEFAULT_SMS_OPT_BACK_IN_TEXT);
        /// <summary>
        /// Inline default of 10 minutes.
        /// </summary>
        public int StaleGoNowShowtimeMinutes => GetSettingValue<int>("StaleGoNowShowtimeMinutes", 10);
        public bool EnableInAppMessaging => GetSettingValue<bool>("EnableInAppMessaging");
        /// <summary>
        /// The default comes from an instance field, hence the this qualifier.
        /// </summary>
        public int InAppMessagePollingDelayMinutes => GetSettingValue<int>("InAppMessagePollingDelayMinutes", this.DEFAULT_INAPP_MESSAGE_POLLING_DELAY_MINUTES);
        public bool EnableRecommendedMovies => GetSettingValue<bool>("EnableRecommendedMovies", false);
        public bool EnableGeofenceMonitoring => GetSettingValue<bool>("EnableGeofenceMonitoring", DEFAULT_ENABLE_GEOFENCE_MONITORING);
        public int GeofenceShowtimeWindowMinutes => GetSettingValue<int>("GeofenceShowtimeWindowMinutes", DEFAULT_GEOFENCE_SHOWTIME_WINDOW_MINUTE);
        /// <summary>
        /// Radius in meters; 100 when absent or not an integer.
        /// </summary>
        public int GeoFenceRadiusMeters => GetSettingValue<int>("GeoFenceRadiusMeters", DEFAULT_GEOFENCE_REGION_RADIUS_METERS);
        public string DigitalFestivalBadgesPath => GetSettingValue<string>("DigitalFestivalBadgesPath", DEFAULT_DIGITAL_FESTIVAL_BADGES_PATH);
        public bool EnableDigitalFestivalPasses => GetSettingValue<bool>("EnableDigitalFestivalPasses", DEFAULT_ENABLE_DIGITAL_FESTIVAL_BADGES);
        public bool ShowAldevikAdView => GetSettingValue<bool>("ShowAldevikAdView", DEFAULT_SHOW_ALDEVIK_AD_VIEW);
        public bool EnableTierProgressWebView => GetSettingValue<bool>("EnableTierProgressWebView", false);
        public string TierProgressWebViewURL => GetSettingValue<string>("TierProgressWebViewURL", DEFAULT_TIER_PROGRESS_WEBVIEW_URL);

        public bool EnableEditDefaultPaymentWebView => GetSettingValue<bool>("EnableEditDefaultPaymentWebView", false);
        public string EditDefaultPaymentWebViewURL => GetSettingValue<string>("EditDefaultPaymentWebViewURL", DEFAULT_EDIT_DEFAULT_PAYMENT_WEBVIEW_URL);
        public string HomeDeliveryServicesURL => GetSettingValue<string>("HomeDeliveryServicesURL", DEFAULT_HOME_DELIVERY_SERVICES_WEBVIEW_URL);
        public bool EnableNearestTheaterLookupForDeviceLocation => GetSettingValue<bool>("EnableNearestTheaterLookupForDeviceLocation", false);
        public bool EnableOptimizely => GetSettingValue<bool>("EnableOptimizely", false);
        /// <summary>
        /// Inline default of 15 seconds.
        /// </summary>
        public int OptimizelyTimeoutSeconds => GetSettingValue<int>("OptimizelyTimeoutSeconds", 15);
        public int OptimizelyPollingMinutes => GetSettingValue<int>("OptimizelyPollingMinutes", DEFAULT_LOYALTY_REBRANDING_ANNOUNCEMENT_MAX_VIEWS);

    }
}
