/*
 * Describes a benefits section: a title, a Program value and a list of current subscription
 * benefit strings, which starts empty.
 */
using Lanrovo.Framework.Enums.Customer;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Benefits
    {
        public string Title { get; set; }
        public Program Program { get; set; }
        public List<string> CurrentSubscriptionBenefits { get; set; }

        public Benefits()
        {
            CurrentSubscriptionBenefits = new List<string>();
        }
    }
}
