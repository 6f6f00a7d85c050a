/*
 * Builds the fixed table that maps each tracked view model to a page name, a page type and, for a
 * few entries, the event name sent with a Tealium page view. TealiumService caches the returned
 * list and searches it either by view-model name or by page name. Both searches ignore case, trim
 * the text and take the first match. Entry order therefore matters: where several entries share a
 * view model or a page name, only the earliest is found by that key, and the later ones can be
 * reached only through the other key.
 */
using System.Collections.Generic;
using Lanrovo.Mobile.Models.Teal;

namespace Lanrovo.Mobile.Services.Teal
{
    /// <summary>
    /// Holds no state. Every call to GetPagesToTrack builds the whole table again, so
    /// TealiumService keeps its own cached copy instead of calling this for each event.
    /// </summary>
    public static class TealiumPageConfiguration
    {
        /// <summary>
        /// Always returns a new, non-empty list of new TealiumPageEvent objects, so a caller may
        /// keep or change the result without affecting other callers. Only five entries set
        /// EventToTrackName: MovieRewardsViewModel ("loyalty"), YourAccountViewModel
        /// ("account_view"), the two purchase confirmations ("purchase") and MovieDetailViewModel
        /// ("mdp_view"). The rest keep TealiumPageEvent's default, and TealiumService passes that
        /// value on as the event name. No entry sets Attributes, so the tracked attributes start
        /// from whatever that property holds by default.
        /// </summary>
        public static List<TealiumPageEvent>? GetPagesToTrack()
        {
            // Some view models appear more than once. FAQListViewModel covers the movie club, lite
            // and pause FAQs, AboutDetailViewModel covers mpaa rating, privacy policy and terms
            // and conditions, and TransactionsViewModel covers recurring payments, all orders and
            // upcoming tickets and orders. A lookup by type returns the first of each; any
            // FAQListViewModel resolves to "movie club faq", for example, so the other pages must
            // be tracked by page name. "transaction details" is shared by
            // ConcessionsConfirmationDetailViewModel and TicketConfirmationDetailViewModel, and a
            // lookup by that name always returns the concessions entry because it comes first.
            return new List<TealiumPageEvent>
            {
                new TealiumPageEvent
                {
                    // ViewModelName is compared with the view model's Type.Name, which has no
                    // namespace, so it must equal the class name apart from letter case and
                    // surrounding spaces. If a view model is renamed without updating this entry,
                    // its lookup returns null and no view is sent. PageName is matched the same
                    // way, so a mixed-case name such as "movie rewards Sweepstakes Reward Confirm"
                    // is still found from its lowercase form, but it is sent as page_name with its
                    // case unchanged.
                    ViewModelName = "MovieRewardsViewModel",
                    EventToTrackName = "loyalty",
                    PageName = "movie rewards",
                    PageType = "loyalty"
                },
                new TealiumPageEvent
                 {
                     ViewModelName = "YourAccountViewModel",
                     EventToTrackName = "account_view",
                     PageName = "your account",
                     PageType = "account"
                 },
                new TealiumPageEvent
                {
                    ViewModelName = "BuyTicketsConfirmationViewModel",
                    EventToTrackName = "purchase",
                    PageName = "purchase confirmation",
                    PageType = "order"
                },
                new TealiumPageEvent
                {
                    ViewModelName = "BuyConcessionsConfirmationViewModel",
                    EventToTrackName = "purchase",
                    PageName = "concessions confirmation",
                    PageType = "order"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "AboutAppViewModel",
                     PageName = "about app",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "AppTrackingTransparencyViewModel",
                     PageName = "app tracking transparency",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "BuyGiftCardsViewModel",
                     PageName = "your gift cards",
                     PageType = "gift card"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ChangeSeatsViewModel",
                     PageName = "change seats",
                     PageType = "seat_map"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ChangePasswordViewModel",
                     PageName = "change password",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ChangeShippingAddressViewModel",
                     PageName = "shipping address",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MFASMSSetupViewModel",
                     PageName = "add mfa text phone",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "BuyConcessionsPurchaseViewModel",
                     PageName = "concessions checkout",
                     PageType = "cart"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "BuyTicketsPurchaseViewModel",
                     PageName = "checkout",
                     PageType = "cart"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ContactUsViewModel",
                     PageName = "contact us",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "DelayBillingViewModel",
                     PageName = "delay billing",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "GiftCardDetailViewModel",
                     PageName = "scan gift card",
                     PageType = "gift card"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "SignInViewModel",
                     PageName = "sign in",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyRewardsViewModel",
                     PageName = "all movie rewards",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyHistoryViewModel",
                     PageName = "movie rewards history",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyLinkViewModel",
                     PageName = "movie rewards link",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyOnlineCodeViewModel",
                     PageName = "movie rewards online code",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyRedeemViewModel",
                     PageName = "movie rewards redeemed",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyUnlockDirectionsViewModel",
                     PageName = "movie rewards unlock directions",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltyShippableConfirmationViewModel",
                     PageName = "movie rewards shippable reward confirm",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "LoyaltySweepstakesConfirmViewModel",
                     PageName = "movie rewards Sweepstakes Reward Confirm",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MembershipManagementViewModel",
                     PageName = "manage membership",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MoreViewModel",
                     PageName = "more",
                     PageType = "misc"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "FAQListViewModel",
                     PageName = "movie club faq",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "FAQListViewModel",
                     PageName = "movie club lite faq",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "FAQListViewModel",
                     PageName = "movie club pause faq",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MovieDetailViewModel",
                     PageName = "mdp",
                     PageType = "mdp",
                     EventToTrackName = "mdp_view"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MovieRewardsFAQViewModel",
                     PageName = "movie rewards faq",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MovieRewardsInfoViewModel",
                     PageName = "movie rewards info",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "MovieInfoPopupViewModel",
                     PageName = "movies quickview",
                     PageType = "movies"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "AboutDetailViewModel",
                     PageName = "mpaa rating",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "NotificationsViewModel",
                     PageName = "notifications",
                     PageType = "misc"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "OfflineViewModel",
                     PageName = "offline",
                     PageType = "misc"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "OfflineRewardsViewModel",
                     PageName = "offline movie rewards",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "PersonalInformationViewModel",
                     PageName = "personal information",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "PlayYouTubeVideoViewModel",
                     PageName = "play trailer",
                     PageType = "movies"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "AboutDetailViewModel",
                     PageName = "privacy policy",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "TransactionsViewModel",
                     PageName = "recurring payments",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "RegisterViewModel",
                     PageName = "create account",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "RegisterGiftCardViewModel",
                     PageName = "add a gift card",
                     PageType = "gift card"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ForgotPasswordViewModel",
                     PageName = "reset your password",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "SubscriptionChangePlanViewModel",
                     PageName = "switch membership",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "SubscriptionPauseViewModel",
                     PageName = "pause membership",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "SubscriptionPauseConfirmationViewModel",
                     PageName = "pause membership confirmation",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "SubscriptionChangeConfirmationViewModel",
                     PageName = "reactivate membership confirmation",
                     PageType = "loyalty"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "AboutDetailViewModel",
                     PageName = "terms and conditions",
                     PageType = "about lanrovo"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "TheatersViewModel",
                     PageName = "theatre listing",
                     PageType = "theatres"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "ConcessionsConfirmationDetailViewModel",
                     PageName = "transaction details",
                     PageType = "order"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "TicketConfirmationDetailViewModel",
                     PageName = "transaction details",
                     PageType = "order"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "OmniSearchViewModel",
                     PageName = "search",
                     PageType = "search"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "UpdateEmailViewModel",
                     PageName = "update email address",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "UpdateProfileViewModel",
                     PageName = "edit profile",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "TransactionsViewModel",
                     PageName = "all orders",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "TransactionsViewModel",
                     PageName = "upcoming tickets and orders",
                     PageType = "account"
                },
                new TealiumPageEvent
                {
                     ViewModelName = "WatchListViewModel",
                     PageName = "watchlist",
                     PageType = "account"
                }
            };
        }
    }
}
