/*
 * Implements the performance interface with no effect: the metric and trace calls do nothing,
 * StartTrace returns null, and StopTrace ignores whatever instance it is given.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Platforms;

public class DroidFirebasePerformance : IFirebasePerformance
{
    public DroidFirebasePerformance()
    {
    }

    public void IncrementMetric(string metricName, long incrementValue)
    {
    }

    public object StartTrace(string name)
    {
        return null;
    }

    public void StopTrace(object instance)
    {
    }

    public void StopTrace()
    {
    }
}
