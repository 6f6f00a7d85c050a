/*
 * Opens device settings and requests location when location is enabled.
 */
namespace Lanrovo.Mobile.Services
{
    public interface ISettingsManager
    {
        void OpenSettings();

        void RequestLocationIfEnabled();
    }
}
