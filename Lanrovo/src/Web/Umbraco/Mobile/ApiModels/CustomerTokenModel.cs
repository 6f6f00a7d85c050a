/*
 * Holds a token string with its expiry date and the basic customer it belongs to.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CustomerTokenModel
    {
        public DateTime TokenExpireDate { get; set; }
        public string Token { get; set; }

        public BasicCustomer Customer { get; set; }

    }
}
