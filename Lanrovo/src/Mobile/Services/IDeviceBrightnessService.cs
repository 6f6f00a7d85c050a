/*
 * Reads and sets screen brightness, with a cache and restore pair for returning to a saved level.
 */
namespace Lanrovo.Mobile.Services
{
    public interface IDeviceBrightnessService
    {
        float GetBrightness();

        void CacheBrightness();

        void SetBrightness(float brightness);

        void SetMaxBrightness();

        void RestoreBrightness();
    }
}
