/*
 * Static helper class holding one parameterless static method, SetAutomationId.
 */
namespace Lanrovo.Mobile.Helpers
{
    public static class AndroidAutomationIdHelper
    {
        public static void SetAutomationId()
        {
        }
    }
}
