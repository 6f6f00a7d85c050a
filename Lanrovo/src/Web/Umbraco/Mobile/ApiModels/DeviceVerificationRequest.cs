namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// A multi-factor code to check; the device is only named when it is to be remembered.
    /// </summary>
    public class DeviceVerificationRequest
    {
        public int CustomerId { get; set; }
        public string Code { get; set; }
        public bool RememberDevice { get; set; }
        public Lanrovo.Framework.Enums.Customer.MfaCodeProvider Provider { get; set; }
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
    }
}
