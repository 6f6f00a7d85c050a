/*
 * Holds the fixed strings and settings the app hands to the Tealium analytics SDK: event names,
 * data-layer keys, the values some of those keys take, page_name and page_type values, number and
 * date formats, and the account, profile, environment and log level. Every member is a const, so
 * nothing here runs, changes or depends on call order. Callers build a payload by pairing a key
 * constant with a value, which comes either from here or from app data. Several constants share
 * one string, so those names send exactly the same thing.
 */
using System;
using Tealium;
using Environment = Tealium.Environment;

namespace Lanrovo.Mobile.Services.Teal
{
/// <summary>
/// Each member is const, so the compiler copies its value into the code that uses it; after
/// changing a value, any other assembly that reads it must be rebuilt to get the new string.
/// </summary>
public static class TealiumConstants
{

    /// <summary>
    /// Names of view events, as opposed to the action events that follow; DEFAULT_PAGE_VIEW is the
    /// generic one and the rest name specific screens.
    /// </summary>
    public const string DEFAULT_PAGE_VIEW = "page_view";
    public const string TRACK_YOUR_ACCOUNT_VIEW = "account_view";
    public const string TRACK_MOVIE_REWARDS_VIEW = "loyalty";
    public const string TRACK_PURCHASE_VIEW = "purchase";
    public const string TRACK_REFUND_VIEW = "refund";
    public const string TRACK_HOME_PAGE_VIEW = "home_page";
    public const string TRACK_THEATRE_HOME_PAGE_VIEW = "theatre_view";
    public const string MOVIE_DETAIL_PAGE_VIEW = "mdp_view";
    public const string MOVIES_LIST_PAGE_VIEW = "movie_list_view";
    public const string FOOD_AND_DRINK_PAGE_VIEW = "food_and_drink";

    /// <summary>
    /// Names of action events. The block ends with SHARE_MOVIE_ID_AND_NAME and the RATE_*
    /// constants, which drop the _EVENT suffix; two RATE_ values use mixed case rather than
    /// snake_case.
    /// </summary>
    public const string USER_LOGIN_EVENT = "user_login";
    public const string MC_CANCEL_EVENT = "mc_cancel";
    public const string SELECT_SHOWTIME_EVENT = "select_showtime";
    public const string SORT_FILTER_SELECT_EVENT = "sort_filter_select";
    public const string ADD_WATCHLIST_EVENT = "watch_list_add";
    public const string REMOVE_WATCHLIST_EVENT = "watch_list_remove";
    public const string VIDEO_START_EVENT = "video_start";
    public const string FIREBASE_CAMPAIGN_EVENT = "firebase_campaign";
    public const string OFFLINE_MODE_EVENT = "offline_mode";
    public const string RATING_EVENT = "app_rating";
    public const string REWARD_REDEEMED_EVENT = "reward_redeemed";
    public const string REWARD_PROGRESSBAR_INTERACTION_EVENT = "reward_progress_bar_interaction";
    public const string SHARE_SHOWTIMES_EVENT = "share_showtime";
    public const string USER_LOGOUT_EVENT = "user_logout";
    public const string USER_REGISTER_EVENT = "user_register";
    public const string USER_UPDATE_EVENT = "user_update";
    public const string EMAIL_SIGNUP_EVENT = "email_signup";
    public const string APP_TRACKING_OPT_IN_EVENT = "app_tracking_opt_in";
    public const string APP_TRACKING_OPT_OUT_EVENT = "app_tracking_opt_out";
    public const string ERROR_EVENT = "error";
    public const string SEARCH_EVENT = "search";
    public const string BROWSE_SHOWTIMES_EVENT = "browse_showtimes";
    public const string LINK_CLICK_EVENT = "link_click";
    public const string TEXT_TICKETS_START_EVENT = "text_tickets_start";
    public const string TEXT_TICKETS_COMPLETE_EVENT = "text_tickets_complete";
    public const string SHARE_MOVIE_ID_AND_NAME = "share_movie_id";
    public const string RATE_REQUESTED = "rate_requested";
    public const string RATE_FOR_PURCHASE_COMPLETE = "purchaseComplete";
    public const string RATE_FOR_REDEMPTION_COMPLETE = "RedemptionComplete";
    public const string RATE_REQUESTED_DECLINED = "rating_request_declined";

    /// <summary>
    /// Tealium account and profile names; together with ENVIRONMENT near the end they identify
    /// which Tealium setup the app sends to.
    /// </summary>
    public const string ACCOUNT_NAME = "lanrovo";
    public const string PROFILE_NAME = "mobile";
    /// <summary>
    /// Data-layer keys describing the customer; each value comes from the caller.
    /// </summary>
    public const string CUSTOMER_ID = "customer_id";
    public const string CUSTOMER_FIRST_NAME = "customer_first_name";
    public const string CUSTOMER_LAST_NAME = "customer_last_name";
    public const string CUSTOMER_EMAIL = "customer_email";
    public const string CUSTOMER_COUNTRY = "customer_country";
    public const string CUSTOMER_POSTAL_CODE = "customer_postal_code";
    public const string MEMBER_TYPE = "member_type";
    /// <summary>
    /// The constant is named for registration, but the key it sends is customer_type;
    /// CUSTOMER_REGISTER_NEW is a value for that key, not a key.
    /// </summary>
    public const string CUSTOMER_REGISTER_TYPE = "customer_type";
    public const string CUSTOMER_REGISTER_NEW = "new";
    public const string CUSTOMER_STATE = "customer_state";
    public const string APP_ACTIVITY_OPT_OUT = "AppActivityOptOut";

    /// <summary>
    /// Reward keys; REWARD_INTERACTION_VALUE is the fixed string paired with REWARD_INTERACTION,
    /// while reward id and name carry caller data.
    /// </summary>
    public const string REWARD_ID = "reward_id";
    public const string REWARD_INTERACTION = "reward_interaction";
    public const string REWARD_INTERACTION_VALUE = "rewardselected";
    public const string REWARD_NAME = "reward_name";

    /// <summary>
    /// Order-level keys; fixed values for two of them sit further down as
    /// ORDER_CURRENCY_CODE_USD_VALUE and ORDER_DEVICE_PLATFORM_VALUE.
    /// </summary>
    public const string ORDER_CURRENCY_CODE = "order_currency_code";
    public const string ORDER_DISCOUNT_AMOUNT = "order_discount";
    public const string ORDER_ID = "order_id";
    public const string ORDER_MERCHANDISE_TOTAL = "order_merchandise_total";
    public const string ORDER_PAYMENT_TYPE = "order_payment_type";
    public const string ORDER_PLATFORM = "order_platform";
    public const string ORDER_PROMO_CODE = "order_promo_code";
    public const string ORDER_SHIPPING = "order_shipping";
    public const string ORDER_SUBTOTAL = "order_subtotal";
    public const string ORDER_TOTAL = "order_total";
    public const string ORDER_TAX = "order_tax";

    /// <summary>
    /// These hold the same strings as THEATRE_ID and THEATRE_NAME below, so either pair writes
    /// identical keys.
    /// </summary>
    public const string ORDER_THEATRE_ID = "theatre_id";
    public const string ORDER_THEATRE_NAME = "theatre_name";
    public const string ORDER_THEATRE_CITY = "theatre_city";
    public const string ORDER_THEATRE_STATE = "theatre_state";

    public const string MOVIE_SHOWTIME = "movie_showtime";
    public const string SHOWTIME_DAY_OF_WEEK = "showtime_day_of_week";
    public const string TRANS_MOVIE_IDS = "transaction_movie_ids_array";

    public const string THEATRE_ID = "theatre_id";
    public const string THEATRE_NAME = "theatre_name";

    public const string MOVIE_ACTORS = "movie_actors";
    public const string MOVIE_DIRECTOR = "movie_director";
    public const string MOVIE_DISTRIBUTOR = "movie_distributor";
    public const string MOVIE_GENRE = "movie_genre";
    public const string MOVIE_RATING = "movie_rating";
    public const string MOVIE_RELEASE_DATE = "movie_release_date";

    /// <summary>
    /// Department key and its movies value; the movie club value equals
    /// PRODUCT_VARIANT_MOVIE_CLUB_VALUE and MOVIE_CLUB_PURCHASE_PRODUCT_TYPE, all three being
    /// "movie club".
    /// </summary>
    public const string PRODUCT_DEPARTMENT = "product_department";
    public const string PRODUCT_DEPARTMENT_MOVIES_VALUE = "movies";

    public const string PRODUCT_DEPARTMENT_MOVIE_CLUB_PURCHASE_VALUE = "movie club";
    /// <summary>
    /// Despite the plural names, PRODUCT_IDS and PRODUCT_NAMES equal PRODUCT_ID and PRODUCT_NAME
    /// further down, so product_id and product_name are sent whichever constant is used.
    /// </summary>
    public const string PRODUCT_IDS = "product_id";
    public const string PRODUCT_NAMES = "product_name";
    public const string PRODUCT_PRICES = "product_price";
    public const string PRODUCT_TYPE = "product_type";
    public const string PRODUCT_VARIANT_MOVIE_CLUB_VALUE = "movie club";

    /// <summary>
    /// Variant key; the next two constants are its monthly and annual values, and
    /// PRODUCT_VARIANT_MOVIE_CLUB_VALUE above is a third, "movie club".
    /// </summary>
    public const string PRODUCT_VARIANT = "product_variant";
    public const string PRODUCT_VARIANT_MONTHLY_MOVIE_CLUB_PURCHASE_VALUE = "monthly";
    public const string PRODUCT_VARIANT_ANNUAL_MOVIE_CLUB_PURCHASE_VALUE = "annual";
    public const string PRODUCT_QUANTITY = "product_quantity";

    /// <summary>
    /// Key for a screen's name; the constants through WATCH_LIST_PAGE_NAME are its values. Some
    /// values repeat: BUY_TICKET_CONFIRMATION and MOVIE_CLUB_CONFIRMATION both give "purchase
    /// confirmation", and OFFLINE_LOYALTY and OFFLINE_REWARDS both give "offline movie rewards", so
    /// those screens cannot be told apart by page_name alone.
    /// </summary>
    public const string TEALIUM_PAGE_NAME_ATTRIBUTE = "page_name";
    public const string HOME_PAGE_NAME = "home";
    public const string MOVIE_REWARDS_PAGE_NAME = "movie rewards";
    public const string BUY_TICKET_CONFIRMATION_PAGE_NAME = "purchase confirmation";
    public const string BUY_CONCESSION_CONFIRMATION_PAGE_NAME = "concessions confirmation";
    public const string MOVIE_CLUB_CONFIRMATION_PAGE_NAME = "purchase confirmation";
    public const string YOUR_ACCOUNT_PAGE_NAME = "your account";
    public const string REFUND_PAGE_NAME = "refund confirmation";
    public const string MOVIE_CLUB_FAQ_PAGE_NAME = "movie club faq";
    public const string MOVIE_CLUB_LITE_FAQ_PAGE_NAME = "movie club lite faq";
    public const string MOVIE_CLUB_PAUSE_FAQ_PAGE_NAME = "movie club pause faq";
    public const string YOUR_PURCHASES_PAGE_NAME = "all orders";
    public const string YOUR_TICKETS_PAGE_NAME = "upcoming tickets and orders";
    public const string RECURRING_PAYMENTS_PAGE_NAME = "recurring payments";
    public const string TERMS_AND_CONDITIONS_PAGE_NAME = "terms and conditions";
    public const string TRANSACTION_DETAILS_PAGE_NAME = "transaction details";
    public const string PRIVACY_POLICY_PAGE_NAME = "privacy policy";
    public const string MPAA_RATING_PAGE_NAME = "mpaa rating";
    public const string FOOD_AND_DRINK_PAGE_NAME = "food and drink";
    public const string MORE_PAGE_NAME = "more";
    public const string SUBSCRIPTIONS_MANAGE_MEMBERSHIP_PAGE_NAME = "manage membership";
    public const string ABOUT_APP_PAGE_NAME = "about app";
    public const string APP_TRACKING_TRANSPARENCY_PAGE_NAME = "app tracking transparency";

    public const string BUY_GIFT_CARDS_PAGE_NAME = "your gift cards";
    public const string CHANGE_SEATS_WEB_VIEW_PAGE_NAME = "change seats";
    public const string CHANGE_PASSWORD_PAGE_NAME = "change password";
    public const string CHANGE_SHIPPING_ADDRESS_PAGE_NAME = "shipping address";
    public const string ADD_MFA_SMS_PHONE_PAGE_NAME = "add mfa text phone";
    public const string BUY_CONCESSIONS_CHECK_OUT_PAGE_NAME = "concessions checkout";
    public const string BUY_TICKETS_CHECK_OUT_PAGE_NAME = "checkout";
    public const string CONTACT_LANROVO_PAGE_NAME = "contact us";
    public const string DELAY_BILLING_PAGE_NAME = "delay billing";
    public const string GIFT_CARD_DETAIL_PAGE_NAME = "scan gift card";
    public const string LOGIN_PAGE_NAME = "sign in";
    public const string LOYALTY_ALL_AVAILABLE_REWARDS_PAGE_NAME = "all movie rewards";
    public const string LOYALTY_HISTORY_PAGE_NAME = "movie rewards history";
    public const string LOYALTY_LINK_PAGE_NAME = "movie rewards link";
    public const string LOYALTY_ONLINE_CODE_PAGE_NAME = "movie rewards online code";
    public const string LOYALTY_REDEEM_PAGE_NAME = "movie rewards redeemed";
    public const string LOYALTY_REWARD_UNLOCK_DIRECTIONS_PAGE_NAME = "movie rewards unlock directions";
    public const string LOYALTY_SHIPPABLE_REWARD_CONFIRM_PAGE_NAME = "movie rewards shippable reward confirm";
    public const string LOYALTY_SWEEPSTAKES_REWARD_CONFIRM_PAGE_NAME = "movie rewards Sweepstakes Reward Confirm";
    public const string MOVIE_DETAIL_PAGE_NAME = "mdp";
    public const string MOVIE_REWARDS_FAQ_PAGE_NAME = "movie rewards faq";
    public const string MOVIE_REWARDS_INFO_PAGE_NAME = "movie rewards info";
    public const string MOVIES_PAGE_NAME = "movies";
    public const string MOVIES_LONG_PRESS_POPUP_PAGE_NAME = "movies quickview";
    public const string NOTIFICATIONS_PAGE_NAME = "notifications";
    public const string OFFLINE_PAGE_NAME = "offline";
    public const string OFFLINE_LOYALTY_PAGE_NAME = "offline movie rewards";
    public const string PERSONAL_INFORMATION_PAGE_NAME = "personal information";
    public const string PLAY_TRAILER_PAGE_NAME = "play trailer";
    public const string REGISTER_PAGE_NAME = "create account";
    public const string REGISTER_GIFT_CARD_PAGE_NAME = "add a gift card";
    public const string RESET_PASSWORD_PAGE_NAME = "reset your password";
    public const string SUBSCRIPTION_CHANGE_PLAN_PAGE_NAME = "switch membership";
    public const string SUBSCRIPTION_PAUSE_PAGE_NAME = "pause membership";
    public const string SUBSCRIPTION_PAUSE_CONFIRMATION_PAGE_NAME = "pause membership confirmation";
    public const string SUBSCRIPTIONS_RECT_CONFIRM_PAGE_NAME = "reactivate membership confirmation";
    public const string THEATER_HOME_PAGE_NAME = "local theatre";
    public const string THEATERS_PAGE_NAME = "theatre listing";
    public const string OFFLINE_REWARDS_PAGE_NAME = "offline movie rewards";
    public const string UPDATE_EMAIL_PAGE_NAME = "update email address";
    public const string UPDATE_PROFILE_PAGE_NAME = "edit profile";
    public const string UNIFIED_SEARCH_PAGE_NAME = "search";
    public const string WATCH_LIST_PAGE_NAME = "watchlist";
    /// <summary>
    /// Key for a screen's category, placed at the end of the page name list; its values start with
    /// LOYALTY_PAGE_TYPE.
    /// </summary>
    public const string TEALIUM_PAGE_TYPE_ATTRIBUTE = "page_type";

    /// <summary>
    /// Values of page_type. REFUND_PAGE_TYPE and ORDER_PAGE_TYPE are both "order", so refunds share
    /// a category with orders.
    /// </summary>
    public const string LOYALTY_PAGE_TYPE = "loyalty";
    public const string ACCOUNT_PAGE_TYPE = "account";
    public const string ABOUT_LANROVO_PAGE_TYPE = "about lanrovo";
    public const string ORDER_PAGE_TYPE = "order";
    public const string GIFT_CARD_PAGE_TYPE = "gift card";
    public const string CART_PAGE_TYPE = "cart";
    public const string SEAT_MAP_PAGE_TYPE = "seat_map";
    public const string HOME_PAGE_TYPE = "home";
    public const string MDP_PAGE_TYPE = "mdp";
    public const string REFUND_PAGE_TYPE = "order";
    public const string MISC_PAGE_TYPE = "misc";
    public const string MOVIES_PAGE_TYPE = "movies";
    public const string THEATRES_PAGE_TYPE = "theatres";
    public const string SEARCH_PAGE_TYPE = "search";
    public const string WATCH_LIST_PAGE_TYPE = "watchlist";

    /// <summary>
    /// Same strings as PRODUCT_IDS and PRODUCT_NAMES above.
    /// </summary>
    public const string PRODUCT_ID = "product_id";
    public const string PRODUCT_NAME = "product_name";

    public const string LINK_ACTION = "link_action";

    /// <summary>
    /// Keys whose values come from the caller, such as a showtime or a video's name and URL.
    /// </summary>
    public const string SHOWTIME = "showtime";
    public const string VIDEO_NAME = "video_name";
    public const string VIDEO_URL = "video_url";

    /// <summary>
    /// Values for the PRODUCT_TYPE key: movie, movie club and concessions.
    /// </summary>
    public const string MOVIE_PRODUCT_TYPE = "movie";
    public const string MOVIE_CLUB_PURCHASE_PRODUCT_TYPE = "movie club";
    public const string CONCESSION_PRODUCT_TYPE = "concessions";

    public const string CLICK = "click";
    
    /// <summary>
    /// ORDER_DEVICE_PLATFORM_VALUE is the fixed value for ORDER_PLATFORM, and the USD code is the
    /// fixed value for ORDER_CURRENCY_CODE.
    /// </summary>
    public const string ORDER_DEVICE_PLATFORM_VALUE = "mobile";
    public const string ORDER_CURRENCY_CODE_USD_VALUE = "USD";
    public const string GUEST_MEMBER_VALUE = "Guest";

    /// <summary>
    /// Message keys, followed by the notification received and viewed names.
    /// </summary>
    public const string MESSAGE_CHANNEL = "message_channel";
    public const string MESSAGE_DEVICE_TIME = "message_device_time";
    public const string MESSAGE_ID = "message_id";
    public const string MESSAGE_LABEL = "message_label;";
    public const string MESSAGE_NAME = "message_name";
    public const string MESSAGE_TIME = "message_time";
    public const string MESSAGE_TOPIC = "message_topic";
    public const string MESSAGE_TYPE = "message_type";
    public const string MESSAGE_PLATFORM = "message_platform";
    public const string NOTIFICATION_RECEIVED = "notification_received";
    public const string NOTIFICATION_VIEWED = "notification_viewed";

    public const string CAMPAIGN_CLICK = "campaign_click";
    public const string CAMPAIGN_MEDIUM = "campaign_medium";
    public const string CAMPAIGN_NAME = "campaign_name";
    public const string CAMPAIGN_SOURCE = "campaign_source";

    /// <summary>
    /// HOME_LOCATION_CHANGE_VALUE is the fixed value "change"; the two names above it differ only
    /// in suffix.
    /// </summary>
    public const string HOME_LOCATION_INTERACTION = "home_location_interaction";
    public const string HOME_LOCATION_CHANGE = "home_location_change";
    public const string HOME_LOCATION_CHANGE_VALUE = "change";

    public const string APP_INTERACTION_TYPE = "app_interaction_type";

    /// <summary>
    /// Unlike APP_TRACKING_OPT_IN_EVENT and APP_TRACKING_OPT_OUT_EVENT above, these strings say
    /// opted, so the two pairs are not interchangeable.
    /// </summary>
    public const string APP_TRACKING_OPTED_IN = "app_tracking_opted_in";
    public const string APP_TRACKING_OPTED_OUT = "app_tracking_opted_out";

    public const string ERROR_MESSAGE = "error_message";

    public const string SEARCH_KEYWORD = "search_keyword";

    public const string LINK_NAME = "link_name";
    public const string LINK_CATEGORY = "link_category";
    
    /// <summary>
    /// Custom .NET numeric format with exactly two decimals: 12.5 becomes 12.50 and 3 becomes 3.00.
    /// The dot stands for the current culture's decimal separator, so under a comma culture 12.5
    /// prints as 12,50 unless an invariant culture is passed.
    /// </summary>
    public const string CURRENCY_FORMAT = "0.00";
    /// <summary>
    /// Custom date-time format. hh is a 12-hour clock and tt the AM/PM designator, so hour 19
    /// prints as 07 with PM. Slashes and colons take the culture's separators unless an invariant
    /// culture is used.
    /// </summary>
    public const string MOVIE_SHOWTIME_DATETIME_FORMAT = "MM/dd/yyyy hh:mm:ss tt";
    
    /// <summary>
    /// Environment means Tealium.Environment through the alias at the top, which keeps it from
    /// clashing with System.Environment from using System; an enum member can be const because it
    /// is a compile-time value.
    /// </summary>
    public const Environment ENVIRONMENT = Environment.Prod;

    /// <summary>
    /// Tealium log level, set to its Prod member like ENVIRONMENT.
    /// </summary>
    public const LogLevel LOG_LVEL = LogLevel.Prod;
    public const string REMOTE_COMMAND_ID = "hello-world";
}
}
