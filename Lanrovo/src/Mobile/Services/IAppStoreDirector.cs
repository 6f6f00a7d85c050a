/*
 * Sends the user to the app's store listing in a single call.
 */
namespace Lanrovo.Mobile.Services
{
    public interface IAppStoreDirector
    {
        void GoToAppStore();
    }
}
