namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

public partial class StorageAlerter : BaseAlerterPlugin
{
#if CLASHING_COPY
    // Left out: a second copy of the thermal health status alert. It reads NvmeHealthInfo and
    // PreviousDayNvmeHealthInfo dependencies and JoinPreviousDay/AlertIfAnyExcept that stand nowhere;
    // the copy in StorageAlerter.ThermalHealth.cs is the one the alerter base calls, and is built.
    [AnalyticsFunction("{22B42B53-C9F6-49A0-9048-E11EC188484D}", "Thermal Health Status Alert")]
    private List<AlertDatatypeItem<StorageThermalHealthStatusAlert>> EvaluateThermalHealthStatusAlert(ThermalHealthStatusAlertDependencies dependencies) =>
        dependencies.NvmeHealthInfo
        .JoinPreviousDay(dependencies.PreviousDayNvmeHealthInfo)
        .AlertIfAnyExcept(healthInfo =>
        {
            // A missing serial identifier is only logged as a warning. The alert is still raised
            // with a null or blank Eppid.
            var eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == healthInfo.Item3)?.Data?.Eppid;
            if (string.IsNullOrWhiteSpace(eppid))
            {
                _log.Warning($"No eppid found for this storage {healthInfo.Item3}");
            }

            // Each alert is stamped with the time it was evaluated, not the time of the reading.
            return new AlertDatatypeItem<StorageThermalHealthStatusAlert>(
                new StorageThermalHealthStatusAlert
                {
                    Eppid = eppid,
                    StatusLevel = EvaluateThermalHealthStatusLevel(healthInfo.Item2, healthInfo.Item1),
                    CurrentCompositeTemperature = healthInfo.Item1.CompositeTemperature,
                    WeeklyPowerOnHours = (uint?)(ByteStringToBigInteger(healthInfo.Item1.PowerOnHours) - ByteStringToBigInteger(healthInfo.Item2.PowerOnHours)),
                    WeeklyTotalTimeForThermalMgmtTemperature1 = healthInfo.Item1.TotalTimeForThermalMgmtTemperature1 - healthInfo.Item2.TotalTimeForThermalMgmtTemperature1,
                    WeeklyTotalTimeForThermalMgmtTemperature2 = healthInfo.Item1.TotalTimeForThermalMgmtTemperature2 - healthInfo.Item2.TotalTimeForThermalMgmtTemperature2,
                },
                healthInfo.Item3,
                DateTimeOffset.UtcNow);
        });
#endif

    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighProgramEraseCycleCountAlert>> EvaluateHighProgramEraseCycleCountAlert(ItemId itemId, HighProgramEraseCycleCountAlertParameters parameters, HighProgramEraseCycleCountAlertDependencies dependencies, CancellationToken ct) =>
        dependencies.SmartDynamicInfo
        .GroupBy(ss => ss.ItemId)
        .ToDictionary(ss => ss.Key, ss => ss.OrderBy(s => s.Timestamp.Date))
        .Where(kvp => kvp.Value.First().Data is SmartDynamicInfo ssInfo && IsSSD(ssInfo) && ssInfo.ProgramEraseCycleCount?.Normal is not null and >= 0 && ssInfo.ProgramEraseCycleCount.Normal <= parameters.HighProgramEraseCycleCountThresholdInNormalizedValue)
        .Select(kvp =>
        {
            var eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data?.Eppid;
            if (string.IsNullOrWhiteSpace(eppid))
            {
                _log.Warning($"No eppid found for this storage {kvp.Key}");
            }

            return new AlertDatatypeItem<StorageHighProgramEraseCycleCountAlert>(
                new StorageHighProgramEraseCycleCountAlert
                {
                    Eppid = eppid,
                    HighProgramEraseCycleCountThresholdInNormalizedValue = parameters.HighProgramEraseCycleCountThresholdInNormalizedValue,
                    ProgramEraseCycleCountInNormalizedValue = kvp.Value.First().Data.ProgramEraseCycleCount.Normal,
                },
                kvp.Key,
                DateTimeOffset.UtcNow);
        })
        .ToList();

    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighReadActivityAlert>> EvaluateHighReadActivityAlert(ItemId itemId, HighReadActivityAlertParameters parameters, HighReadActivityAlertDependencies dependencies, CancellationToken ct) =>
        dependencies.PhysicalDiskDynamicInfo
        .GroupBy(ss => ss.ItemId)
        .ToDictionary(ss => ss.Key, ss => ss.OrderByDescending(s => s.Timestamp.Date))
        .Where(kvp => ((float)kvp.Value.First().Data.ByteReadInMB - kvp.Value.Last().Data.ByteReadInMB) / 1024 >= parameters.ReadThresholdInGb)
        .Select(kvp =>
        {
            // Unlike the other alerts, the serial identifier here is read from the physical-disk
            // static records, not the SMART static records.
            var eppid = dependencies.PhysicalDiskStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data?.Eppid;
            if (string.IsNullOrWhiteSpace(eppid))
            {
                _log.Warning($"No eppid found for this storage {kvp.Key}");
            }

            return new AlertDatatypeItem<StorageHighReadActivityAlert>(
                new StorageHighReadActivityAlert
                {
                    Eppid = eppid,
                    CurrentByteReadInMB = kvp.Value.First().Data.ByteReadInMB,
                    PreviousByteReadInMB = kvp.Value.Last().Data.ByteReadInMB,
                    ReadThresholdInGb = parameters.ReadThresholdInGb,
                },
                kvp.Key,
                DateTimeOffset.UtcNow);
        })
        .ToList();

    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighReservedBlockCountsAlert>> EvaluateHighReservedBlockCountsAlert(ItemId itemId, HighReservedBlockCountsAlertParameters parameters, HighReservedBlockCountsAlertDependencies dependencies, CancellationToken ct) =>
        dependencies.SmartDynamicInfo
        .GroupBy(ss => ss.ItemId)
        .ToDictionary(ss => ss.Key, ss => ss.OrderBy(s => s.Timestamp.Date))
        .Where(kvp =>
        {
            // Only the earliest sample by day is checked, and only for solid-state drives.
            if (kvp.Value.First().Data is SmartDynamicInfo ssInfo && IsSSD(ssInfo))
            {
                // A missing or zero count on either side means there is no ratio to compare, so
                // the drive does not alert.
                if (ssInfo.UsedReservedBlockCountTotal?.RawValue is not null and > 0 && ssInfo.UnusedReservedBlockCount?.RawValue is not null and > 0)
                {
                    // Both counts are checked above to be greater than zero, so the divisor is
                    // never zero. Example: 30 used / 120 unused = 0.25, which alerts when the
                    // threshold is 0.25 or lower.
                    return (float)ssInfo.UsedReservedBlockCountTotal.RawValue.Value / ssInfo.UnusedReservedBlockCount.RawValue.Value >= parameters.UsedReservedBlockCountRatioThreshold;
                }
            }

            return false;
        })
        .Select(kvp =>
        {
            var eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data?.Eppid;
            if (string.IsNullOrWhiteSpace(eppid))
            {
                _log.Warning($"No eppid found for this storage {kvp.Key}");
            }

            return new AlertDatatypeItem<StorageHighReservedBlockCountsAlert>(
                new StorageHighReservedBlockCountsAlert
                {
                    Eppid = eppid,
                },
                kvp.Key,
                DateTimeOffset.UtcNow);
        })
        .ToList();
}
