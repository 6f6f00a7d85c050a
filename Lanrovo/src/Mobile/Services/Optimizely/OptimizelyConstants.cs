/*
 * Gathers string keys used by the Optimizely code and holds no logic. The HSO values are section
 * names made of capitalised words joined by underscores. The HFT values are flag names ending in
 * "Visible". The remaining fields hold a prefix and the names of the toggle and sort-order keys.
 */
namespace Lanrovo.Mobile.Services.Optimizely
{
    public static class OptimizelyConstants
    {
        public const string HSO_FEATURED_MOVIES = "Featured_Movies";
        public const string HSO_WATCH_LIST = "Watch_List";
        public const string HSO_DISMISSABLE_PUSH_NOTIFICATIONS_PROMPT = "Dismissable_Push_Notifications_Prompt";
        public const string HSO_GO_NOW_SHOWTIMES = "Go_Now_Showtimes";
        public const string HSO_RECOMMENDED_MOVIES = "Recommended_Movies";
        public const string HSO_HOME_PROMOS = "Home_Promos";
        public const string HSO_REWARD_PROGRESS = "Reward_Progress";
        public const string HSO_FEATURED_REWARDS = "Featured_Rewards";
        public const string HSO_FAVORITE_THEATERS = "Favorite_Theaters";
        /// <summary>
        /// Unlike the const values above, these are static fields. Callers read them at run time,
        /// and their text is not copied into callers when the code is compiled.
        /// </summary>
        public static string OPTIMIZELY_PREFIX = "lanrovo_";
        public static string HOME_FEATURE_TOGGLE_KEY = "home_feature_toggle";
        public static string HOME_SORT_ORDER_KEY = "home_sort_order";

        //HOME FEATURE TOGGLE KEYS
        public static string HFT_GO_NOW_SHOWTIME_KEY = "GoNowShowtimesVisible";
        public static string HFT_FAVORITE_THEATERS_KEY = "FavoriteTheatersVisible";
        public static string HFT_FEATURED_MOVIES_KEY = "FeaturedMoviesVisible";
        public static string HFT_FEATURED_REWARDS_KEY = "FeaturedRewardsVisible";
        public static string HFT_HOME_PROMO_ADS_KEY = "HomePromoAdsVisible";
        public static string HFT_WATCH_LIST_KEY = "WatchListVisible";


        // HOME SORT ORDER KEYS
        public static string HOME_SORT_ORDER_JSON_KEY = "Home_Sort_Order_JSON";
        public static string HOME_SORTED_LIST_KEY = "Sort_Order";
    }

}
