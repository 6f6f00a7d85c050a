/*
 * Shared string names and plain data shapes for analytics reporting. Categories, actions, event
 * ids, parameter keys, performance trace names and screen names are held as public static string
 * fields, so callers pass the same literal each time. AdvertisingInfo, ECommerceTransaction and
 * ECommerceItem carry values to report. Nothing here sends data: the strings matter only as the
 * exact text that is reported, so the value, not the field name, is what gets recorded. Several
 * values repeat across classes ("MovieTitle", "PageName", "AppVersion", "Offline"), so choosing
 * one class's field over another's does not change the emitted text.
 */
using System.Collections.Generic;

namespace Lanrovo.Mobile.Services
{
    /// <summary>
    /// Holds the device's ad tracking opt-in state and advertising identifier as plain settable
    /// properties with no validation, so AdvertisingId stays null until it is assigned.
    /// </summary>
    public class AdvertisingInfo
    {
        public bool IsAdTrackingEnabled { get; set; }

        public string AdvertisingId { get; set; }
    }

    /// <summary>
    /// Category Analytics constants
    /// </summary>
    public static class AnalyticsCategory
    {
        /// <summary>
        /// Category values are single PascalCase words with no spaces; ChangeSeat here is singular
        /// while AnalyticsEventIds.ChangeSeats is plural, so the two are distinct strings.
        /// </summary>
        public static string Purchase = "Purchase";
        public static string Theater = "Theater";
        public static string Theme = "Theme";
        public static string OfflineMode = "OfflineMode";
        public static string Share = "Share";
        public static string PurchaseSIAT = "PurchaseSIAT";
        public static string ChangeSeat = "ChangeSeat";
    }

    /// <summary>
    /// Analytics common actions
    /// </summary>
    public static class AnalyticsActions
    {
        /// <summary>
        /// Action values are readable phrases with spaces and mixed case, so anything that matches
        /// on them must use the exact text, including case.
        /// </summary>
        public static string PurchaseTickets = "Purchase Tickets";
        public static string TheaterInfoExpanded = "Theater Info Expanded";
        public static string ThemeLoaded = "Theme Loaded";
        public static string ThemeChanged = "Theme Changed To";
        public static string Offline = "Offline";
        public static string Reconnected = "Reconnected";
        public static string TicketSelector = "Ticket Selector";
        public static string Concession = "Concession";
        public static string ShoppingCart = "Shopping Cart";
        public static string GoNowItemTapped = "Go Now Item Tapped";
        public static string GoNowItemLongPressed = "Go Now Item Long Pressed";
        /// <summary>
        /// NoInternet sends "No Internet Detected", a string separate from the Offline action
        /// above.
        /// </summary>
        public static string NoInternet = "No Internet Detected";
        /// <summary>
        /// The three share actions each send their own phrase (the CTA tap, the completed share and
        /// tapping a received showtime), and "ShowTime" keeps a capital T in all of them.
        /// </summary>
        public static string ShareShowtimesTapped = "Share ShowTime CTA tapped";
        public static string ShowTimeShared = "ShowTime Shared";
        public static string ShowTimeReceived = "Received ShowTime tapped";
        public static string HomeLocationDisplayGeoTapped = "Home Location Display GeoLocaton Tapped";
        public static string HomeLocationDisplayZipTapped = "Home Location Display ZIPCode Tapped";
        public static string HomeLocationDisplayChangeTapped = "Home Location Display Change Tapped";
        public static string HomeLocationGoToTheaterTapped = "Home Location Display Theater Tapped";
        public static string SIATBrowseMoviesTapped = "SIAT Browse Movies Tapped";

        /// <summary>
        /// ClickedEvent is all lowercase, unlike the phrases above, and differs from
        /// AnalyticsEventIds.Click, which sends "click".
        /// </summary>
        public static string ClickedEvent = "clicked";
    }

    /// <summary>
    /// Analytics Event Trace constants
    /// </summary>
    public static class FirebasePerformanceCustomTrace
    {
        /// <summary>
        /// Trace names are single tokens without spaces, but values do not always equal field
        /// names: AnalyticsSetUserTime sends "AnalyticsSetUserIdTime" and RefreshAccountSummaryTime
        /// sends "RefreshAccountSummary".
        /// </summary>
        public static string LoginTime = "LoginAsyncTime";
        public static string GetCustomerTime = "GetCustomerTime";
        public static string RefreshSubscriptionStatusTime = "RefreshSubscriptionStatusTime";
        public static string EvergageIdentifyUserTime = "EvergageIdentifyUserTime";
        public static string IterableUpdateUserTime = "IterableUpdateUserTime";
        public static string AnalyticsSetUserTime = "AnalyticsSetUserIdTime";
        public static string UpdateMobileRegistrationTime = "UpdateMobileRegistrationTime";
        public static string CopyLocalFavoritesToAccountTime = "CopyLocalFavoritesToAccountTime";
        public static string LoginStateChangedTime = "LoginStateChangedTime";
        public static string RefreshAccountSummaryTime = "RefreshAccountSummary";
        /// <summary>
        /// The LoadTime group names one trace per tab or screen; the theaters tab value is spelled
        /// "Theatres" while LoadTimeTheaterHome uses "Theater", so look traces up by these exact
        /// values.
        /// </summary>
        public static string LoadTimeHomeTab = "LoadTimeHomeTab";
        public static string LoadTimeMoviesTab = "LoadTimeMoviesTab";
        public static string LoadTimeTheatresTab = "LoadTimeTheatresTab";
        public static string LoadTimeRewardsTab = "LoadTimeRewardsTab";
        public static string LoadTimeMovieRewardsInfo = "LoadTimeMovieRewardsInfo";
        public static string LoadTimeTheaterHome = "LoadTimeTheaterHome";
    }

    /// <summary>
    /// Analytics Event ID
    /// </summary>
    public static class AnalyticsEventIds
    {
        /// <summary>
        /// Event ids mix three styles, each sent verbatim: PascalCase tokens, phrases with spaces,
        /// and lowercase snake_case in the final group.
        /// </summary>
        public static string FlashCardViewed = "FlashCardViewed";
        public static string FlashCardsCompleted = "FlashCardsCompleted";
        public static string FlashCardsSkipped = "FlashCardsSkipped";
        public static string MoviesByShowtimeSelected = "MoviesByShowtimeSelected";
        public static string WatchListAdded = "WatchListAdded";
        public static string WatchListRemoved = "WatchListRemoved";
        public static string RewardProgressBarRewardSelected = "RewardProgressBarRewardSelected";
        public static string RewardProgressBarViewAll = "RewardProgressBarViewAll";
        public static string RewardRedeemed = "RewardRedeemed";
        /// <summary>
        /// UTMCampaign is reported under the value "FirebaseCampaign", not under its field name.
        /// </summary>
        public static string UTMCampaign = "FirebaseCampaign";
        public static string AppTrackingOptedIn = "AppTrackingOptedIn";
        public static string AppTrackingOptedOut = "AppTrackingOptedOut";
        public static string SIATUpsell = "SIATUpsell";
        public static string ChangeSeats = "ChangeSeats";
        public static string HotMovieViewDisplayed = "HotMovieViewDisplayed";
        public static string NavigationClick = "Navigation Click";
        public static string NotificationReceived = "Notification Received";
        public static string NotificationViewed = "Notification Viewed";
        public static string Click = "click";
        public static string Impression = "impression";
        public static string RestaurantModalClicK = "Restaurant Modal Click";
        public static string RestaurantModalPresented = "Restaurant Modal Presented";

        /// <summary>
        /// This group uses lowercase snake_case, matching the keys "member_status" in
        /// AnalyticsMebershipIdentifiedParams and "element_name" in
        /// AnalyticsRecommendedMovieParams.
        /// </summary>
        public static string MembershipIdentified = "membership_identified";
        public static string SelectShowtime = "select_showtime";
        public static string BrowseShowtimes = "browse_showtimes";
        public static string TextTicketsStart = "text_tickets_start";
        public static string TextTicketsComplete = "text_tickets_complete";

    }

    /// <summary>
    /// Analytics FlashCards parameters
    /// </summary>
    public static class AnalyticsFlashCardsParams
    {
        /// <summary>
        /// Keys for flash card parameters; AppVersion here and in AnalyticsWatchListParams is the
        /// same string, so either field yields the same key.
        /// </summary>
        public static string CardTitle = "CardTitle";
        public static string TimeSpentInMs = "TimeSpentInMs";
        public static string CardViewed = "CardViewed";
        public static string AppVersion = "AppVersion";
    }

    /// <summary>
    /// Analytics WatchList parameters
    /// </summary>
    public static class AnalyticsWatchListParams
    {
        /// <summary>
        /// Watch list keys; MovieTitle has the same text as the key in AnalyticsSIATUpsellParams
        /// and AnalyticsHotMovieParams.
        /// </summary>
        public static string MovieId = "MovieId";
        public static string MovieTitle = "MovieTitle";
        public static string AppVersion = "AppVersion";
    }

    /// <summary>
    /// Analytics SIAT Upsell parameters
    /// </summary>
    public static class AnalyticsSIATUpsellParams
    {
        /// <summary>
        /// PageName is the same text as in AnalyticsHotMovieParams and
        /// AnalyticsTheaterAmenitiesParams.
        /// </summary>
        public static string MovieTitle = "MovieTitle";
        public static string MovieGenre = "MovieGenre";
        public static string OrderType = "OrderType";
        public static string PageName = "PageName";
    }

    /// <summary>
    /// Hot movie details
    /// </summary>
    public static class AnalyticsHotMovieParams
    {
        public static string MovieTitle = "MovieTitle";
        public static string EventType = "EventType";
        public static string PageName = "PageName";
    }

    /// <summary>
    /// Analytics Recommeded movie parameters
    /// </summary>
    public static class AnalyticsRecommendedMovieParams
    {
        /// <summary>
        /// This class's only key uses snake_case, unlike the PascalCase keys in the neighbouring
        /// parameter classes.
        /// </summary>
        public static string ElementName = "element_name";
    }

    /// <summary>
    /// Analytics Rewards parameters
    /// </summary>
    public static class AnalyticsRewardParams
    {
        /// <summary>
        /// Reward keys are names only; the type and format of the values logged under PointValue or
        /// Date are decided by the code that fills the parameter map.
        /// </summary>
        public static string RewardId = "RewardId";
        public static string RewardName = "RewardName";
        public static string RewardCategory = "RewardCategory";
        public static string InvokedFrom = "InvokedFrom";
        public static string PointValue = "PointValue";
        public static string Date = "Date";
    }

    public static class AnalyticsTheaterAmenitiesParams
    {
        public static string PageName = "PageName";
    }

    public static class AnayticsMoreMenuParams
    {
        /// <summary>
        /// The key "Navigation Path" contains a space, unlike most other parameter keys here.
        /// </summary>
        public static string NavigationPath = "Navigation Path";
    }

    public static class AnalyticsMebershipIdentifiedParams
    {
        public static string MembershipStatus = "member_status";
    }

    public static class ExceptionsLogger
    {
        /// <summary>
        /// Names a logging target by string; this class defines only this one value.
        /// </summary>
        public static string MicrosoftAppCenter = "MicrosoftAppCenter";
    }

    /// <summary>
    /// Analytics screen names
    /// 
    /// Set screen name in Firebase Analytics
    /// https://docs.microsoft.com/en-us/appcenter/sdk/analytics/xamarin#set-current-screen-name
    /// </summary>
    public static class AnalyticsScreenNames
    {
        /// <summary>
        /// Title-case names of app screens come first; a lowercase group follows from GuestServices
        /// onward.
        /// </summary>
        public static string TheaterHome = "Theater Home";
        public static string FeaturedTab = "Featured Tab";
        public static string MoviesTab = "Movies Tab";
        public static string ShowtimesTabByMovieTitle = "Showtimes by Movie Tab";
        public static string ShowtimesTabByStartTime = "Showtimes by Start Time Tab";
        public static string MovieDetail = "Movie Detail";
        public static string MovieTrailerView = "Movie Trailer View";
        public static string TheaterAmenities = "Theater Amenities";
        public static string TheaterLanding = "Theater Landing";
        public static string BuyTickets = "Buy Tickets";
        public static string BuyTicketsCheckout = "Buy Tickets Check Out";
        public static string BuyTicketsConfirmation = "Buy Tickets Confirmation";
        /// <summary>
        /// Several values differ from their field names: YourFavoriteTheaters sends "Your
        /// Favorites", MyPurchases sends "Your Purchases", MyTickets sends "Your Tickets" and
        /// ForgotPassword sends "Reset Password".
        /// </summary>
        public static string YourAccount = "Your Account";
        public static string YourFavoriteTheaters = "Your Favorites";
        public static string YourGiftCards = "Your Gift Cards";
        public static string BuyGiftCards = "Buy Gift Cards";
        public static string GiftCardDetail = "Gift Card Detail";
        public static string MyPurchases = "Your Purchases";
        /// <summary>
        /// RecurringPayments has no space in its value, unlike its neighbours.
        /// </summary>
        public static string RecurringPayments = "RecurringPayments";
        public static string RewardDetails = "Reward Detail";
        /// <summary>
        /// MyTickets ("Your Tickets") and YourTickets ("your tickets") differ only in case, so any
        /// case-sensitive comparison treats them as separate screens.
        /// </summary>
        public static string MyTickets = "Your Tickets";
        public static string Promotion = "Promotions";
        public static string Register = "Register";
        public static string RegisterGiftCard = "Register Gift Card";
        public static string UnifiedSearch = "Unified Search";
        public static string Settings = "Settings";
        public static string Login = "Login";
        public static string ForgotPassword = "Reset Password";
        public static string Offline = "Offline";
        public static string OfflineLoyalty = "Offline Loyalty";
        public static string AboutLandingPage = "About Us";
        public static string ContactLanrovo = "Contact Lanrovo";
        /// <summary>
        /// AboutApp is lowercase although it sits in the title-case group.
        /// </summary>
        public static string AboutApp = "about app";
        /// <summary>
        /// TermsConditions ("Terms Conditions") and TermsAndConditions ("terms and conditions") are
        /// distinct values, as are ContactLanrovo ("Contact Lanrovo") and ContactUs ("contact us").
        /// </summary>
        public static string TermsConditions = "Terms Conditions";
        public static string UpdateProfile = "Update Profile";
        public static string PersonalInformation = "Personal Information";
        public static string UpdateEmailAddress = "Update Email Address";
        public static string ChangePassword = "Change Password";
        public static string ChangeShippingAddress = "Change Shipping Address";
        public static string TheaterMap = "Theater Map";
        public static string LoyaltyMain = "Loyalty Main";
        public static string LoyaltyAllAvailableRewards = "Loyalty All Available Rewards";
        public static string LoyaltyRedeem = "Loyalty Redeem";
        public static string LoyaltyHistory = "Loyalty History";
        public static string LoyaltyLink = "Loyalty Link";
        public static string LoyaltyOnlineCode = "Loyalty Online Code";
        public static string LoyaltyRewardUnlockDirections = "Loyalty Reward Unlock Directions";
        public static string LoyaltyShippableConfirm = "Loyalty Shippable Reward Confirm";
        public static string LoyaltySweepstakesConfirm = "Loyalty Sweepstakes Reward Confirm";
        public static string LoyaltyBingoConfirm = "Loyalty Bingo Reward Confirm";
        public static string Notifications = "Notifications";
        public static string SubscriptionsMain = "Subscriptions Main";
        public static string SubscriptionsReactConfirm = "Subscriptions Rect Confirm";
        public static string Home = "Home";
        public static string Movies = "Movies";
        public static string Theaters = "Theaters";
        public static string MovieRewards = "Movie Rewards";
        public static string MovieRewardsInfo = "Movie Rewards Info";
        public static string More = "More";
        public static string SubscriptionPause = "Subscriptions Pause";
        public static string SubscriptionPauseConfirmation = "Subscriptions Pause Confirmation";
        public static string ThemeSetting = "Theme Setting";
        public static string TransactionsDetails = "Transaction Details";
        public static string RefundConfirmation = "Refund Confirmation";
        public static string MovieInfoPopup = "Movies LongPress PopUp";
        public static string DelayBilling = "Delay Billing";
        public static string SubscriptionChangePlan = "Subscription Change Plan";
        public static string AppTrackingTransparency = "App Tracking Transparency";
        public static string BuySIAT = "Buy SIAT";
        public static string BuySIATCheckout = "Buy SIAT Check Out";
        public static string BuySIATConfirmation = "Buy SIAT Confirmation";
        /// <summary>
        /// ChangeSeats sends "Change Seats WebView", which is longer than the ChangeSeats event id
        /// in AnalyticsEventIds.
        /// </summary>
        public static string ChangeSeats = "Change Seats WebView";
        public static string AddMFASMSPhone = "Add MFA SMS Phone";

        /// <summary>
        /// From here the values are lowercase phrases, except the last two, DashboardAvatar and
        /// ConfirmationPromo, which return to title case and PascalCase.
        /// </summary>
        public static string GuestServices = "guest services";
        public static string MPAARating = "mpaa rating";
        public static string PrivacyPolicy = "privacy policy";
        public static string TermsAndConditions = "terms and conditions";
        public static string ContactUs = "contact us";
        public static string FAQs = "faqs";
        public static string GiftCardBalance = "check gift card balance";
        public static string RequestRefund = "request refund";
        public static string DoNotSellMyPersonalInformation = "do not sell my personal information";
        public static string GuestServiceOptions = "guest service options";
        public static string LanrovoMovieRewards = "lanrovo movie rewards";
        public static string YourTickets = "your tickets";
        public static string FoodAndDrink = "food and drink";
        public static string GiftCards = "gift cards";
        public static string DarkTheme = "dark theme";
        public static string SignOut = "sign out";
        public static string WatchList = "watch list";
        public static string PrivateEvents = "private events";
        public static string Merchandise = "merchandise";
        public static string HomeDeliveryServices = "home delivery services";
        public static string DashboardAvatar = "Dashboard Avatar";
        public static string ConfirmationPromo = "ConfirmationPromo";
    }

    /// <summary>
    /// Describes one purchase for e-commerce reporting. Money amounts are decimal, so cents are
    /// kept exactly. Items has no initializer, so it is null until a list is assigned.
    /// </summary>
    public class ECommerceTransaction
    {
        public string Id { get; set; }
        public string Affiliation { get; set; }
        public decimal Revenue { get; set; }
        public decimal Tax { get; set; }
        public decimal Shipping { get; set; }
        public string Coupon { get; set; }
        public string Category { get; set; }
        public List<ECommerceItem> Items { get; set; }
        public string MemberStatus { get; set; }
    }

    /// <summary>
    /// One purchased line. Category through Category5 are five separate string slots. Show date and
    /// time are kept as preformatted strings rather than DateTime values, so any formatting happens
    /// before they are set.
    /// </summary>
    public class ECommerceItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Affiliation { get; set; }
        public string Coupon { get; set; }
        public string Category { get; set; }
        public string Category2 { get; set; }
        public string Category3 { get; set; }
        public string Category4 { get; set; }
        public string Category5 { get; set; }
        public string Variant { get; set; }
        /// <summary>
        /// Price, Discount and Quantity are independent; nothing here computes a line total from
        /// them.
        /// </summary>
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public int Quantity { get; set; }
        public string ShowDateString { get; set; }
        public string ShowTimeString { get; set; }
    }
}
