/*
 * Defines app-wide modes for online or offline running and for fixed or scrollable tabs.
 */
namespace Lanrovo.Mobile
{
    public enum MobileAppMode
    {
        Online,
        Offline
    }

    public enum TabLayoutStyle
    {
        Fixed,
        Scrollable
    }
}
