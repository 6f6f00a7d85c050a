/*
 * Ignore is first, so it is zero and the default. Members take sequential values, so inserting one
 * in the middle renumbers every member after it.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public enum MustBeLoggedInPages
    {
        Ignore,
        YourAccount,
        Loyalty,
        TheaterHome,
        PurchaseTickets,
        Subscriptions,
        MovieRewards,
        Home,
        YourAccountProfile,
        LoyaltyReward,
        Confirmation,
        ChangeEmail,
        ChangePassword,
        YourAccountWatchList,
        TicketQRCodeModal,
        ManageYourMembership,
        YourAccountPurchases,
        OscarsMovieWeek,
        EmailSubscriptions
    }
}
