using Lanrovo.Mobile.Services;
using Plugin.Maui.AppRating;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Opens the app's Google Play listing, where the user can update or rate the app.
    /// </summary>
    public class DroidAppStoreDirector : IAppStoreDirector
    {
        readonly IAppRating _appRating;

        public DroidAppStoreDirector(IAppRating appRating)
        {
            _appRating = appRating;
        }

        public void GoToAppStore()
        {
            _appRating.PerformRatingOnStoreAsync(AppInfo.Current.PackageName, "", "");
        }
    }
}
