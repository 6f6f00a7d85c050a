/*
 * Turns keyboard notifications on and off as a start and stop pair.
 */
namespace Lanrovo.Mobile.Services
{
    public interface IKeyboardNotificationService
    {
        void StartNotifying();

        void StopNotifying();
    }
}
