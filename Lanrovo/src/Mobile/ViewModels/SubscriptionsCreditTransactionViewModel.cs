/*
 * Wraps one credit-history item for a list row, deriving each display string from it on every
 * read, so swapping CreditTransaction updates all of them and a null item makes every derived
 * property throw.
 */
using System;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class SubscriptionsCreditTransactionViewModel
    {
        public CreditHistoryItem CreditTransaction { get; set; }
        public string Name => CreditTransaction.Name;
        public string ImageUrl => CreditTransaction.MovieImageUrl;
        /// <summary>
        /// Formats as full month name, two-digit day and four-digit year.
        /// </summary>
        public string TransactionDateText => CreditTransaction.TransactionDate.ToString("MMMM dd, yyyy");
        public bool IsConcessionPurchase => CreditTransaction.IsConcessionPurchase;
        public string CreditText
        {
            get
            {
                if (!CreditTransaction.IsRefunded)
                {
                    // Credits 1 gives "1 Credit", while 3 or 0 give "3 Credits" and "0 Credits"; a
                    // refunded item shows "Refunded" whatever its count.
                    return $"{CreditTransaction.Credits} Credit{(CreditTransaction.Credits == 1 ? String.Empty : "s")}";
                }
                return "Refunded";
            } 
        }
        /// <summary>
        /// Shown even for refunded items, using the same singular rule as CreditText.
        /// </summary>
        public string CreditTextBalance => $"{CreditTransaction.RunningBalance} Credit{(CreditTransaction.RunningBalance == 1 ? String.Empty : "s")}";

        public SubscriptionsCreditTransactionViewModel(CreditHistoryItem creditTransaction)
        {
            CreditTransaction = creditTransaction;
        }
    }
}
