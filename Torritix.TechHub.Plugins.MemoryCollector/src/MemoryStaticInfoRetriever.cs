/*
 * Collects fixed memory facts from WMI: the summed capacity of installed modules and the maximum
 * capacity reported by the first memory array. GetMemoryStaticInfo wraps both queries and turns
 * any failure into a logged null result. It stamps the UTC time before querying.
 */
using System.Management;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Pairs the static memory details with the time they were collected.
/// </summary>
public class MemoryStaticInfoEx
{
    public DateTimeOffset CollectionTime { get; set; }
    public MemoryStaticInfo Info { get; set; } = null!;
}

public class MemoryStaticInfoRetriever : IMemoryStaticInfoRetriever
{
    // Members --------------------------------------------------------------

    private readonly IDtpLog _log;

    // Constructors ----------------------------------------------------------

    public MemoryStaticInfoRetriever(IDtpLog log)
    {
        _log = log;
    }

    // Methods ---------------------------------------------------------------

    private ulong GetMaxSupportedMemory()
    {
        using (var wmiCommunications = new WmiHelper("ROOT\\CIMV2", "Win32_PhysicalMemoryArray"))
        {
            // Only the first memory array is read; with none, the query counts as failed.
            var obj = wmiCommunications.Collection?.OfType<ManagementObject>().ToList().FirstOrDefault();
            if (obj == null)
            {
                _log
                    .Error("Failure during the collection of Memory information.")
                    .Debug("Unknown error during WMI query");

                throw new NotSupportedException("Unknown error during WMI query");
            }
            // MaxCapacity is returned unchanged, or 0 when the property is absent.
            return obj.GetValueOrDefault("MaxCapacity", 0ul);
        }
    }

    /// <summary>
    /// Sums Capacity over every module, counting a missing value as 0; two 8 GiB modules give
    /// 17,179,869,184, and no modules give 0.
    /// </summary>
    private ulong GetTotalMemoryCapacityInBytes()
    {
        ulong totalMemory = 0;
        using (var wmiCommunications = new WmiHelper("ROOT\\CIMV2", "Win32_PhysicalMemory"))
        {
            ManagementObjectCollection? collection = wmiCommunications.Collection;
            if (collection is null)
            {
                _log
                    .Error("Failure during the collection of Memory information.")
                    .Debug("Unknown error during WMI query");
                throw new NotSupportedException("Unknown error during WMI query");
            }
            foreach (ManagementBaseObject mo in collection)
            {
                totalMemory += mo.GetValueOrDefault("Capacity", 0ul);
            }
            return totalMemory;
        }
    }

    /// <summary>
    /// Both helpers throw NotSupportedException when WMI yields nothing; the catch below logs it
    /// and returns null, so callers must handle a null result instead of an exception.
    /// </summary>
    public MemoryStaticInfoEx? GetMemoryStaticInfo()
    {
        try
        {
            return new MemoryStaticInfoEx()
            {
                CollectionTime = DateTimeOffset.UtcNow,
                Info = new()
                {
                    Name = "System Memory",
                    Description = "Memory",
                    Capability = { "Memory" },
                    TotalCapacityInBytes = GetTotalMemoryCapacityInBytes(),
                    MaxSupportedMemoryInKilobytes = GetMaxSupportedMemory()
                }
            };
        }
        catch (Exception ex)
        {
            _log
                .Error("Failure during the collection of Memory information.")
                .Debug(ex, "GetMemoryStaticInfo");

            return null;
        }
    }
}
