/*
 * Lists the app lifecycle events sent as messages: going to sleep and resuming.
 */
namespace Lanrovo.Mobile.Messages
{
    public enum AppLifeCycleEvent
    {
        OnSleep,
        OnResume
    }
}
