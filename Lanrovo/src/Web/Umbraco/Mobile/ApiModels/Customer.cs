using System;
using Lanrovo.Framework.Enums.Customer;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Full customer profile: the basic customer with gender and birth date.
    /// </summary>
    public class Customer : BasicCustomer
    {
        public GenderType? Gender { get; set; }
        public DateTime? BirthDate { get; set; }
    }
}
