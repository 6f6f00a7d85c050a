/*
 * Android side of the data privacy interface. Advertising info is filled with fixed values, and
 * tracking is refused only when a CCPA check is asked for and the current customer has opted out
 * of sharing. The tracking-transparency prompt is never shown and never reported as needed.
 */
using Lanrovo.Mobile.Services;
using System;
using System.Threading.Tasks;


namespace Lanrovo.Mobile.Platforms
{
    public class DroidDataPrivacyMgr : IDataPrivacyMgr
    {
        public async Task<AdvertisingInfo> GetAdvertisingInfo()
        {
            var advertisingInfo = new AdvertisingInfo();

            try
            {
                // The task only assigns constants. If awaiting it throws, the catch reports
                // tracking off with an empty id.
                await Task.Run(() =>
                {
                    advertisingInfo.IsAdTrackingEnabled = true;
                    advertisingInfo.AdvertisingId = String.Empty;
                });
            }
            catch (Exception)
            {
                advertisingInfo.AdvertisingId = string.Empty;
                advertisingInfo.IsAdTrackingEnabled = false;
            }

            return advertisingInfo;
        }

        public Task<bool> IsTrackingAllowed(bool includeCCPACheck, bool includeEverDeniedCheck = false)
        {
            if (includeCCPACheck)
            {
                // A null account instance or customer counts as not opted out, so tracking stays
                // allowed.
                if (Account.Instance?.Customer?.IsCustomerOptedOutSharing ?? false)
                {
                    return Task.FromResult(false);
                }
            }
            return Task.FromResult(true);
        }

        public bool ShouldShowAppTrackingTransparencyPrompt()
        {
            return false;
        }

        public Task<bool> ShowAppTrackingTransparencyPrompt()
        {
            return Task.FromResult(false);
        }
    }
}
