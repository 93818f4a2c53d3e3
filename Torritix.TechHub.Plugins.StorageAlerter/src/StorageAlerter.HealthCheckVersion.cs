/*
 * Turns storage samples into alerts for two checks: high read activity and high reserved block
 * counts. Both methods reject empty input, group samples by item ID, and sort each group newest
 * first by timestamp. They then keep the groups that a check predicate accepts and build one alert
 * per kept item. Each alert reports that item's newest value. Each also carries a health check
 * link built from the parameters, with the warning threshold scaled to a whole percentage, so 0.85
 * becomes 85.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
public partial class StorageAlerter : BaseAlerterPlugin
{

    /// <summary>
    /// Returns one alert for each disk item that HighReadActivityAlert accepts, or an empty list
    /// when none pass. Because each group is sorted by descending timestamp, First() gives the
    /// newest read activity. ComponentCode is taken from the first sample of the whole input, not
    /// from the item's own group. The itemId and ct arguments are not read here.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighReadActivityAlert>> EvaluateHighReadActivityAlert(ItemId itemId, HighReadActivityAlertParameters parameters, HighReadActivityAlertDependencies dependencies, CancellationToken ct)
    {
        // With no samples, evaluation stops with an exception instead of returning an empty list.
        // This lets the caller tell missing data apart from "no alerts".
        if (!dependencies.PhysicalDiskDynamicInfo.Any())
        {
            // The exception names the dependency that was empty, so the caller can see which data
            // was missing.
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.PhysicalDiskDynamicInfo));
        }

        // This one requires the use of the analytics dependency physicalDiskDynamicInfo.
        return dependencies.PhysicalDiskDynamicInfo
                        .GroupBy(sample => sample.ItemId)
                        .ToDictionary(group => group.Key, group => group.ToList().OrderByDescending(sample => sample.Timestamp))
                        .Where(kvp => HighReadActivityAlert(kvp, parameters))
                        .Select(kvp => new AlertDatatypeItem<StorageHighReadActivityAlert>(new StorageHighReadActivityAlert
                        {
                            AlertTitle = "High Read Activity Alert",
                            AlertCause = $"Disk Activity is high when compared to other disks in this chassis",
                            // This array holds the IDs on which the thresholds were computed and the evaluation was carried out
                            AlertCauseIDs = [kvp.Key],

                            // The value that exceeded the threshold, making the alert
                            AlertValue = kvp.Value.First().ReadActivity,

                            HealthCheckServiceUrl = Constants.HealthCheckService.getCheckUrl(serviceTag: parameters.HealthCheckServiceTag,
                                                                                     diskablePercentage: Convert.ToInt32(parameters.WarningThreshold * 100),
                                                                                     contact: parameters.AlertEmail),

                            ComponentCode = dependencies.PhysicalDiskDynamicInfo.First().ComponentCode,
                        }))
                        .ToList();
    }
    
    /// <summary>
    /// Works the same way as the read activity check, but uses SmART samples and the
    /// HighReservedBlockCountsAlert predicate. AlertValue is the newest reserved block count for
    /// the item, cast to int. ComponentCode again comes from the first sample of the whole input.
    /// The itemId and ct arguments are not read here.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighReservedBlockCountsAlert>> EvaluateHighReservedBlockCountsAlert(ItemId itemId, HighReservedBlockCountsAlertParameters parameters, HighReservedBlockCountsAlertDependencies dependencies, CancellationToken ct)
    {
        // An empty SmartDynamicInfo list raises an exception rather than yielding zero alerts.
        if (!dependencies.SmartDynamicInfo.Any())
        {
            // The exception carries the dependency's name to show which input was empty.
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
        }

        // This one requires the use of the analytics dependency SmartDynamicInfo.
        return dependencies.SmartDynamicInfo
                        .GroupBy(sample => sample.ItemId)
                        .ToDictionary(group => group.Key, group => group.ToList().OrderByDescending(sample => sample.Timestamp))
                        .Where(kvp => HighReservedBlockCountsAlert(kvp, parameters))
                        .Select(kvp => new AlertDatatypeItem<StorageHighReservedBlockCountsAlert>(new StorageHighReservedBlockCountsAlert
                        {
                            AlertTitle = "High Reserved Block Counts Alert",
                            AlertCause = $"Predicted least remaining life in this chassis is exceeding configured threashold",
                            // This array holds the IDs on which the thresholds were computed and the evaluation was carried out
                            AlertCauseIDs = [kvp.Key],
                            
                            // The value that exceeded the threshold, making the alert
                            AlertValue = (int) kvp.Value.First().ReservedBlockCount,

                            HealthCheckServiceUrl = Constants.HealthCheckService.getCheckUrl(serviceTag: parameters.HealthCheckServiceTag,
                                                                                     diskablePercentage: Convert.ToInt32(parameters.WarningThreshold * 100),
                                                                                     contact: parameters.AlertEmail),

                            ComponentCode = dependencies.SmartDynamicInfo.First().ComponentCode,
                        }))
                        .ToList();
    }
}
