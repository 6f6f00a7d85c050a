/*
 * Hides the soft keyboard; postDelay defaults to zero, which adds no wait.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public interface ITalvabexKeyboardService
    {
        Task HideKeyboard(int postDelay = 0);
    }
}
