/*
 * Reads advertising info and decides whether tracking is allowed, optionally adding CCPA and
 * past-denial checks, and handles the tracking permission prompt.
 */
using InputKit.Shared.Validations;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
	public interface IDataPrivacyMgr
    {
		Task<AdvertisingInfo> GetAdvertisingInfo();

        Task<bool> IsTrackingAllowed(bool includeCCPACheck, bool includeEverDeniedCheck = false);

        bool ShouldShowAppTrackingTransparencyPrompt();

        Task<bool> ShowAppTrackingTransparencyPrompt();
    }
}
