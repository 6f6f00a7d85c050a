/*
 * Turns one credit history record into the texts a history row shows. The status and date wording
 * rest on the same checks in a fixed order: used wins over everything, then expiry, then a future
 * availability date. Anything left counts as available.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// One movie-club credit in the credit history (upcoming, available, used or expired), as the
    /// credit history rows show it.
    /// </summary>
    public class SubscriptionCreditHistoryItemViewModel
    {
        private SubscriptionCreditHistoryItem Credit { get; }

        public SubscriptionCreditHistoryItemViewModel(SubscriptionCreditHistoryItem credit)
        {
            Credit = credit;
        }

        /// <summary>
        /// Compares calendar dates, so a credit that becomes available later today already counts
        /// as current.
        /// </summary>
        private bool IsUpcoming => !Credit.IsUsed && Credit.DateAvailable.Date > DateTime.Today;
        /// <summary>
        /// A null DateExpire makes the lifted comparison false, so a credit without an expiry date
        /// never expires.
        /// </summary>
        private bool IsExpired => !Credit.IsUsed && Credit.DateExpire < DateTime.Now;

        public string PromoDescription => string.IsNullOrWhiteSpace(Credit.PromoDescription) ? Credit.CreditDescription : Credit.PromoDescription;

        public string CreditStatus
        {
            get
            {
                if (Credit.IsUsed) return "Used";
                if (IsExpired) return "Expired";
                if (IsUpcoming) return "Upcoming";
                // For example, an AvailableUseCount of 3 gives "3 Available", while 1 or 0 gives
                // "Available".
                return Credit.AvailableUseCount > 1 ? $"{Credit.AvailableUseCount} Available" : "Available";
            }
        }

        /// <summary>
        /// For example "Awarded March 5, 2024 · Expires May 5, 2024".
        /// </summary>
        public string AwardDateInfo
        {
            get
            {
                string awarded = (IsUpcoming ? "Arrives " : "Awarded ") + Credit.DateAvailable.ToString("MMMM d, yyyy");
                // A used credit shows only the award or arrival date; otherwise the expiry part
                // reads "Expired" once that moment has passed.
                return Credit.DateExpire.HasValue && !Credit.IsUsed
                    ? $"{awarded} · {(IsExpired ? "Expired" : "Expires")} {Credit.DateExpire.Value:MMMM d, yyyy}"
                    : awarded;
            }
        }

        public string UsedInfoString => !Credit.IsUsed
            ? string.Empty
            : $"Used for {Credit.MovieTitle}" + (Credit.ShowTime.HasValue ? $" on {Credit.ShowTime.Value:MMMM d, yyyy h:mm tt}" : string.Empty);
    }
}
