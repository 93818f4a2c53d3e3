/*
 * Reads the system timer's current resolution through NtQueryTimerResolution and reports it in
 * nanoseconds, or null when the call fails.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using PInvoke;

namespace Torritix.TechHub.Plugins
{
    internal class TimerResolutionRetriever : ITimerResolutionRetriever
    {
        public uint? GetTimerResolution()
        {
            if (!GetTimerResolutionInternal(out uint value))
                return null;

            return value;
        }

        public static bool GetTimerResolutionInternal(out uint currentResolution)
        {
            uint nullvalue;
            // A zero status means success. The minimum and maximum outputs share one discarded
            // variable. The native value is in 100-nanosecond units, so 156250 (15.625 ms) becomes
            // 15625000.
            if (Ntdll.NtQueryTimerResolution(out nullvalue, out nullvalue, out currentResolution) == 0)
            {
                currentResolution = currentResolution * 100;
                return true;
            }
            else
            {
                return false; // Failed to retrieve timer resolution
            }
        }

    }
}
