/*
 * Implements the tracer interface with four methods that discard their tag and message, so nothing
 * is output.
 */
namespace Lanrovo.Mobile.Services
{
    public class TalvabexTracer : ITalvabexTracer
    {
        public void TraceDebug(string tag, string message)
        {
        }

        public void TraceError(string tag, string message)
        {
        }

        public void TraceWarn(string tag, string message)
        {
        }

        public void TraceInfo(string tag, string message)
        {
        }
    }
}
