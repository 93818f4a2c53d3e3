using System;
using System.Linq;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common;

#nullable enable
/// <summary>
/// Helper class for detecting CPU manufacturer
/// </summary>
[SupportedOSPlatform("windows")]
public static class CpuDetector
{
    /// <summary>
    /// Detects if the current CPU is manufactured by Intel.
    /// </summary>
    /// <returns>True if the CPU is manufactured by Intel, otherwise false.</returns>
    public static bool IsIntelCPU()
    {
        // Any WMI failure is reported as not Intel rather than thrown to the caller.
        try
        {
            using var query = new SmarterWmiHelper("ROOT\\CIMV2", "Win32_Processor").Get();
            // Only the first processor's Name is checked, with a case-sensitive substring match on
            // "Intel".
            return query?.Cast<System.Management.ManagementObject>().FirstOrDefault()?.GetValueOrDefault<string>("Name")?.Contains("Intel") == true; 
        }
        catch (Exception)
        {
            return false;
        }
    }

}
