/*
 * Exposes the data behind rating prompts: app versions, counts of launches, purchases and
 * redemptions, and a nullable last prompt time. Init supplies the versions, and three calls report
 * launches, purchases and redemptions.
 */
using System;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public interface IRatingMgr
    {
        string AppVersion { get; }

        string LatestAppVersion { get; }

        string LastLaunchAppVersion { get; }

        int Launches { get; }

        int Purchases { get; }

        int Redemptions { get; }

        DateTime? LastRatingPrompt { get; }

        void Init(string appVersion, string latestAppVersion);

        void ResetData();

        void AppLaunched();

        Task PurchaseComplete();

        Task RedemptionComplete();
    }
}
