namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Contact details a customer enters for a sweepstakes reward.
    /// </summary>
    public class CustomerSweepstakesEntry
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
