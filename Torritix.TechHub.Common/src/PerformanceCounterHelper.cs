using System.Diagnostics;

namespace Torritix.TechHub.Common;

/// <summary>
/// Makes a performance counter of one instance of a category, where the machine has it.
/// </summary>
public static class PerformanceCounterHelper
{
    /// <summary>
    /// The read-only counter, or null when the category, the counter or the instance is not there or
    /// performance counters can't be read.
    /// </summary>
    public static PerformanceCounter GetCounter(string categoryName, string counterName, string instanceName)
    {
        try
        {
            if (!PerformanceCounterCategory.Exists(categoryName)
                || !PerformanceCounterCategory.CounterExists(counterName, categoryName)
                || !PerformanceCounterCategory.InstanceExists(instanceName, categoryName))
            {
                return null;
            }

            return new PerformanceCounter(categoryName, counterName, instanceName, readOnly: true);
        }
        catch (Exception e) when (e is InvalidOperationException || e is UnauthorizedAccessException || e is PlatformNotSupportedException || e is System.ComponentModel.Win32Exception)
        {
            return null;
        }
    }
}
