/*
 * Lists a customer's store credits with header and refund request texts; TotalBalance is set on
 * its own, since nothing here sums Credits, which starts empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class StoreCreditSummary
    {
        public decimal TotalBalance { get; set; }
        public List<StoreCredit> Credits { get; set; }
        public string StoreCreditHeaderText { get; set; }
        public string RequestRefundDescription { get; set; }

        public StoreCreditSummary()
        {
            Credits = new List<StoreCredit>();
        }
    }
}
