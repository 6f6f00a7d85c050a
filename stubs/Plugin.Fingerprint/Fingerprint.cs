// Stand-in for Plugin.Fingerprint (not served by NuGet here): the members this app calls, written
// from its callers. A device without biometrics: none is available and every authentication ends
// NotAvailable, so sign-in falls back to the password.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        /// <summary>
        /// For the app's Account (not in this tree yet), which decides whether to offer biometrics.
        /// </summary>
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        Failed,
        Canceled,
        FallbackRequested,
        NotAvailable
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; init; }
        public string ErrorMessage { get; init; }
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new NoBiometrics();
    }

    class NoBiometrics : IFingerprint
    {
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(false);

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig) =>
            Task.FromResult(new FingerprintAuthenticationResult
            {
                Status = FingerprintAuthenticationResultStatus.NotAvailable,
                ErrorMessage = "This device has no biometrics."
            });
    }
}
