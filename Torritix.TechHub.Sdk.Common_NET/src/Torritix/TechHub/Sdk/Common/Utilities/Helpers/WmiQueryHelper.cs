/*
 * Builds WMI queries from caller-supplied values and runs them through SmarterWmiHelper. The
 * results are returned as a disposable enumerable that the caller must dispose. The driver lookup
 * is the exception: it disposes its own results before returning the path.
 */
using System.Management;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
///     Provides enhanced Windows Management Instrumentation (WMI) query extensions with improved error handling and
///     resource management.
/// </summary>
[SupportedOSPlatform("windows")]
public static class WmiQueryHelper
{
    /// <summary>
    /// Backslashes are doubled before quotes are escaped, so the backslash added before a quote is
    /// not doubled again. For example, O'Brien becomes O\'Brien.
    /// </summary>
    private static string? EscapeWqlValue(string? value) =>
        value?.Replace("\\", "\\\\").Replace("'", "\\'");

    public static DisposableEnumerable<ManagementObject> QueryInstanceOfClassGUID(string className, string classGUID)
    {
        var wmiQuery = $"{className} WHERE ClassGuid = '{EscapeWqlValue(classGUID)}'";
        SmarterWmiHelper helper = new(wmiQuery);
        return helper.Get();
    }

    public static string? QuerySystemDriverProperty(string serviceName)
    {
        var wmiQuery = $"Win32_SystemDriver WHERE Name = '{EscapeWqlValue(serviceName)}'";
        using DisposableEnumerable<ManagementObject> driverObjects = new SmarterWmiHelper(wmiQuery).Get();

        // The method returns null unless exactly one driver matches, so zero or duplicate matches
        // produce no path.
        if (driverObjects == null || driverObjects.Count() != 1)
        {
            return null;
        }

        ManagementObject managementObject = driverObjects.Cast<ManagementObject>().First();
        return managementObject?.GetValueOrDefault<string>("PathName");
    }

    public static DisposableEnumerable<ManagementObject> GetWmiData(string nameSpace, string className)
    {
        SmarterWmiHelper helper = new(nameSpace, className);
        return helper.Get();
    }
}
