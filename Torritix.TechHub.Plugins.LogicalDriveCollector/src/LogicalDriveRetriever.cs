/*
 * Collects changing per-drive data: free space from WMI and live readings from LogicalDisk
 * performance counters. GetAllDrives queries Win32_LogicalDisk and Win32_DiskDrive and builds one
 * record per logical disk through CreateLogicalDriveDynamicEx. That method names the record and
 * reads free space, then hands the drive info to UpdatePerformanceData, which fills the
 * counter-based fields in place. A failure on one drive is logged and that drive is dropped, while
 * a failed WMI query aborts the whole call with an exception. Each counter read first waits one
 * second, so a drive exposing all eight counters takes at least eight seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Contract for the changing drive data, implemented below by LogicalDriveDynamicRetriever.
/// </summary>
public interface ILogicalDriveDynamicRetriever
{
    public List<LogicalDriveDynamicEx> GetAllDrives();
}

public class LogicalDriveDynamicRetriever : DebugExProperty, ILogicalDriveDynamicRetriever
{
    /// <summary>
    /// Equals 1,048,576 bytes; byte counts from WMI are divided by this with integer division, so
    /// 5,500,000 bytes becomes 5 MB.
    /// </summary>
    private const    ulong OneMegaByte     = 1 * 1024 * 1024;
    /// <summary>
    /// WMI class names used both as query targets and as keys into the helper and result
    /// dictionaries in GetAllDrives.
    /// </summary>
    private const    string LogicalDiskName = "Win32_LogicalDisk";
    private const    string DiskDriveName  = "Win32_DiskDrive";
    private readonly IDtpLog _log;

    public LogicalDriveDynamicRetriever(IDtpLog log) : base(log)
    {
        _log = log;
    }

    /// <summary>
    /// Fills the counter-based fields of drive in place from LogicalDisk counters for the instance
    /// named drive.Name. Counters that cannot be opened are logged and their fields are left
    /// untouched, and if none opens the method returns early. Any exception is logged and
    /// swallowed, so the caller continues with whatever fields were already set.
    /// </summary>
    private void UpdatePerformanceData(LogicalDriveDynamicInfo drive)
    {
        try
        {
            // Maps each target property name to its LogicalDisk counter name; the keys also select
            // the switch cases below, so a new entry needs a matching case or it reaches the
            // default log.
            var counter_names = new Dictionary<string, string>
                                {
                                  { nameof(LogicalDriveDynamicInfo.PercentIdleTime), "% Idle Time" },
                                  { nameof(LogicalDriveDynamicInfo.CurrentDiskQueueLength), "Current Disk Queue Length" },
                                  { nameof(LogicalDriveDynamicInfo.AvgDiskQueueLength), "Avg. Disk Queue Length" },
                                  { nameof(LogicalDriveDynamicInfo.AvgDiskReadQueueLength), "Avg. Disk Read Queue Length" },
                                  { nameof(LogicalDriveDynamicInfo.AvgDiskWriteQueueLength), "Avg. Disk Write Queue Length" },
                                  { nameof(LogicalDriveDynamicInfo.DiskReadBytesPerSec), "Disk Read Bytes/sec" },
                                  { nameof(LogicalDriveDynamicInfo.DiskWriteBytesPerSec), "Disk Write Bytes/sec" },
                                  { nameof(LogicalDriveDynamicInfo.PercentBusyTime), "% Disk Time" },
                                };

            // Null entries are kept so the second loop can report which counters were unavailable.
            var counter_instances = new Dictionary<string, PerformanceCounter>();

            // Stays true only when every counter lookup returned null, meaning the drive exposes
            // no LogicalDisk counters at all.
            var disk_not_supported_pc = true;

            foreach (var name_key in counter_names)
            {
                counter_instances[name_key.Key] = PerformanceCounterHelper.GetCounter("LogicalDisk", name_key.Value, drive.Name);

                if (counter_instances[name_key.Key] != null)
                {
                    disk_not_supported_pc = false;
                }
            }

            if (disk_not_supported_pc)
            {
                _log.Error("Failure during the collection of Logical Drives.").Debug($"UpdatePerformanceData: LogicalDisk {drive.Name} does not support Performance Counter");
                return;
            }

            foreach (var name_key in counter_names)
            {
                if (counter_instances[name_key.Key] is not { } counter)
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"UpdatePerformanceData: no LogicalDisk Performance Counter for {name_key.Key}!");
                    continue;
                }

                switch (name_key.Key)
                {
                    case nameof(LogicalDriveDynamicInfo.PercentIdleTime):
                        // Truncates the float to uint and caps it at 100, so 99.7 becomes 99 and
                        // 103.2 becomes 100.
                        drive.PercentIdleTime = Math.Min(100, (uint)NextValueWithRetry(counter));
                        break;
                    case nameof(LogicalDriveDynamicInfo.CurrentDiskQueueLength):
                        drive.CurrentDiskQueueLength = (uint)NextValueWithRetry(counter);
                        break;
                    case nameof(LogicalDriveDynamicInfo.AvgDiskQueueLength):
                        drive.AvgDiskQueueLength = NextValueWithRetry(counter);
                        break;
                    case nameof(LogicalDriveDynamicInfo.AvgDiskReadQueueLength):
                        drive.AvgDiskReadQueueLength = (double)NextValueWithRetry(counter);
                        break;
                    case nameof(LogicalDriveDynamicInfo.AvgDiskWriteQueueLength):
                        drive.AvgDiskWriteQueueLength = (double)NextValueWithRetry(counter);
                        break;
                    case nameof(LogicalDriveDynamicInfo.DiskReadBytesPerSec):
                        // Byte rates get a retry count of 3, so a zero reading is sampled again,
                        // one second apart, before a zero is accepted.
                        drive.DiskReadBytesPerSec = (double)NextValueWithRetry(counter, 3);
                        break;
                    case nameof(LogicalDriveDynamicInfo.DiskWriteBytesPerSec):
                        drive.DiskWriteBytesPerSec = (double)NextValueWithRetry(counter, 3);
                        break;
                    case nameof(LogicalDriveDynamicInfo.PercentBusyTime):
                        drive.PercentBusyTime = Math.Min(100, (uint)NextValueWithRetry(counter));
                        break;
                    default:
                        _log.Error("Failure during the collection of Logical Drives.").Debug($"UpdatePerformanceData: Miss the \"{name_key.Key}\" case to obtain the value");
                        break;
                }

                // Sleeps one second before each read. With the default retryCount of 0, the first
                // reading is returned as is, zero included. With retryCount 3, each zero reading
                // logs a warning and decrements the count. Reads happen at counts 3, 2, 1 and 0,
                // and at count 0 the guard no longer matches, so the fourth reading is returned
                // whatever its value.
                float NextValueWithRetry(PerformanceCounter pc, int retryCount = 0)
                {
                    do
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(1));
                        var result = counter.NextValue();

                        switch (result)
                        {
                            case 0 when retryCount != 0:
                                _log.Warning($"{nameof(UpdatePerformanceData)}: the result of NextValue is zero on {pc.CounterName}!");
                                break;
                            default:
                                return result;
                        }
                    }
                    while (--retryCount >= 0);

                    _log.Warning($"{nameof(UpdatePerformanceData)}: After retry several times. the result of NextValue is still zero on {pc.CounterName}!");

                    return counter.NextValue();
                }
            }
        }
        catch (Exception e)
        {
            // Catches failures from opening or reading counters; drive keeps whatever values were
            // assigned before the exception.
            _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(UpdatePerformanceData)}: Failed to retrieve LogicalDisk category from PerformanceCounter, exception: {e}");
        }
    }

    /// <summary>
    /// Builds one record from a Win32_LogicalDisk object, or returns null when the name is empty or
    /// missing or any step throws; GetAllDrives skips the nulls.
    /// </summary>
    private LogicalDriveDynamicEx CreateLogicalDriveDynamicEx(ManagementObject m, Dictionary<string, List<ManagementObject>> managementObjectDict)
    {
        LogicalDriveDynamicEx? result = null;

        try
        {
            var driveName = m.GetValueOrDefault<string>("Name", null);

            if (String.IsNullOrEmpty(driveName))
            {
                _log.Error("Failure during the collection of Logical Drives.").Debug("Somehow the name of this drive is empty or null, cannot proceed.");
                return null;
            }

            // The range drops the last character of the name, so "C:" yields "LogicalDrive_C". A
            // missing FreeSpace value becomes 0 MB.
            result = new LogicalDriveDynamicEx()
                 {
                   InstanceId     = "LogicalDrive_" + driveName[..^1],
                   CollectionTime = DateTimeOffset.UtcNow,
                   Drive          = new LogicalDriveDynamicInfo()
                                    {
                                      Name          = driveName,
                                      FreeSpaceInMB = m.GetValueOrDefault<ulong>("FreeSpace", 0) / OneMegaByte,
                                    },
                 };

            // Blocks for about one second per available counter while sampling performance data.
            UpdatePerformanceData(result.Drive);
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CreateLogicalDriveDynamicEx)}: An exception occurred while creating {nameof(LogicalDriveDynamicEx)} : {e}");
            result = null;
        }

        return result;
    }

    /// <summary>
    /// Queries both WMI classes, then builds records only from the logical disks, in WMI
    /// enumeration order. Throws NotSupportedException if either query yields no collection.
    /// </summary>
    public List<LogicalDriveDynamicEx> GetAllDrives()
    {
        var wmiHelperDict = new Dictionary<string, WmiHelper?>();
        var managementObjectDict = new Dictionary<string, List<ManagementObject>?>();

        // The assignment expression returns the new helper, so the instance stored in the
        // dictionary is the one the using declaration disposes when the method returns.
        using var logicalDiskHelper = wmiHelperDict[LogicalDiskName] = new WmiHelper(@"Root\CIMv2", LogicalDiskName);

        using var diskDriveHelper = wmiHelperDict[DiskDriveName] = new WmiHelper(@"Root\CIMv2", DiskDriveName);

        var all_drives = new List<LogicalDriveDynamicEx>();

        foreach (var w in wmiHelperDict)
        {
            // Turns each WMI collection into a list while the helpers are still alive; a null
            // helper or collection leaves null here.
            managementObjectDict[w.Key] = wmiHelperDict[w.Key]
                         ?.Collection
                         ?.OfType<ManagementObject>()
                          .ToList();

            if (managementObjectDict[w.Key] is null)
            {
                var message = $"Unknown error during WMI query from {w.Key}";
                _log.Error("Failure during the collection of Logical Drives.").Debug(message);
                // This exception is not caught in this method, so one failed query ends the whole
                // collection.
                throw new NotSupportedException(message);
            }
        }

        foreach (var mo in managementObjectDict[LogicalDiskName]!)
        {
            var ldi = CreateLogicalDriveDynamicEx(mo, managementObjectDict!);

            // A failed drive is only traced, and the remaining drives are still collected.
            if (ldi is null)
            {
                _log.Error("Failure during the collection of Logical Drives.").Trace($"{nameof(GetAllDrives)}: Fail to get this drive info, skip to next.");
            }
            else
            {
                all_drives.Add(ldi);
            }
        }

        return all_drives;
    }
}
