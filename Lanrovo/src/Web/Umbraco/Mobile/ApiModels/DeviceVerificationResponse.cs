/*
 * Reports the result of checking an MFA code, with the remaining invalid-code attempts and the
 * account lockout duration.
 */
using Lanrovo.Framework.Enums.Customer;


namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class DeviceVerificationResponse
    {
        public MFACodeVerificationReponse MFACodeVerificationResponse { get; set; }
        public int InvalideCodeAttemptsLeft { get; set; }
        public int AccountLockoutDuration { get; set; }
    }
}
