using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Android asks through the app's own rating popup (RatingMgr.RateApp); a direct rating request
    /// sends the user to the store listing.
    /// </summary>
    public class DroidRatingMgr : RatingMgr
    {
        readonly IAppStoreDirector _appStoreDirector;

        public DroidRatingMgr(IMobileAnalytics analytics, IFileHandler fileHandler, IAppStoreDirector appStoreDirector) : base(analytics, fileHandler)
        {
            _appStoreDirector = appStoreDirector;
        }

        public override void DoAppRating(string triggerName = null)
        {
            _appStoreDirector.GoToAppStore();
        }
    }
}
