/*
 * Wraps Firebase Performance counters and traces; StartTrace hands back an opaque object that
 * StopTrace accepts.
 */
namespace Lanrovo.Mobile.Services
{
	public interface IFirebasePerformance
	{
		void IncrementMetric(string metricName, long incrementValue);

		object StartTrace(string name);

		void StopTrace(object instance);

		void StopTrace();
	}
}
