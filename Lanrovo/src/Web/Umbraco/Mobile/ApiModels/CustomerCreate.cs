namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Registration request for a new customer account.
    /// </summary>
    public class CustomerCreate
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string PhoneNumber { get; set; }
        public string PostalCode { get; set; }
    }
}
