/*
 * Reads WMI object properties as typed values, returning a default when the value is missing or
 * cannot be converted.
 */
using System.Management;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

[SupportedOSPlatform("windows")]
public static class ManagementExtensions
{
    public static T? ChangeType<T>(this object? value)
    {
        var t = typeof(T);

        // Unwraps Nullable<T>, so int? converts with Convert.ChangeType to int.
        if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            t = Nullable.GetUnderlyingType(t)!;

        return value is null ? default : (T?)Convert.ChangeType(value, t);
    }

    public static T? GetValueOrDefault<T>(this ManagementBaseObject obj, string key, T defaultValue = default)
    {
        try
        {
            // A null property and any exception, including one from a failed conversion, both
            // yield defaultValue.
            return obj[key] is { } value ? value.ChangeType<T>() : defaultValue;
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }
}
