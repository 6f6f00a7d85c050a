/*
 * Writes trace messages under a tag at debug, info, warn and error levels.
 */
namespace Lanrovo.Mobile.Services
{
	public interface ITalvabexTracer 
	{
		void TraceDebug(string tag, string message);
		void TraceWarn(string tag, string message);
		void TraceError(string tag, string message);
		void TraceInfo(string tag, string message);
	}
}
