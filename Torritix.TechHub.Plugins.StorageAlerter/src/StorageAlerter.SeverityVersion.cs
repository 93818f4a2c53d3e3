using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseAlerter;

namespace Torritix.TechHub.Plugins;

/// <summary>
///     StorageAlerter plugin
/// </summary>
[DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
public partial class StorageAlerter : BaseAlerterPlugin
{
    /// <summary>
    ///     Call functions with the <see cref="AlertMethodAttribute" /> attribute to evaluate alerts based on that function.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighWriteActivityAlert>> EvaluateHighWriteActivityAlert(
        ItemId itemId,
        HighWriteActivityAlertParameters parameters,
        HighWriteActivityAlertDependencies dependencies,
        CancellationToken ct)
    {
        // An empty sample set throws instead of returning an empty list, so "no data" stays
        // distinct from "no alert".
        if (!dependencies.PhysicalDiskDynamicInfo.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.PhysicalDiskDynamicInfo));
        }

        // Samples are grouped per disk and each group is ordered newest first, so First() is that
        // disk's latest sample. A disk alerts only when its latest sample's Field equals the
        // high-write label; older matching samples do not count. The alert carries that latest
        // timestamp.
        return
            dependencies.PhysicalDiskDynamicInfo
                .GroupBy(sample=>sample.ItemId)
                .ToDictionary(group => group.Key, group => group.ToList().OrderByDescending( sample => sample.Timestamp))
                .Where(kvp => kvp.Value.First().Field == HighWriteActivityAlertFieldsLabels.VALUE)
                .Select(kvp => new AlertDatatypeItem<StorageHighWriteActivityAlert>
                {
                    ItemId = kvp.Key,
                    Severity = SeverityType.Important,
                    Timestamp = kvp.Value.First().Timestamp,
                    Item = new StorageHighWriteActivityAlert
                    {
                    }
                })
                .ToList();
    }

    /// <summary>
    ///     Call functions with the <see cref="AlertMethodAttribute" /> attribute to evaluate alerts based on that function.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageIncreasedFreeFallAlert>> EvaluateStorageIncreasedFreeFallAlert(
        ItemId itemId,
        IncreasedFreeFallAlertParameters parameters,
        IncreasedFreeFallAlertDependencies dependencies,
        CancellationToken ct)
    {
        // Without SMART samples the evaluation throws rather than reporting no alerts.
        if (!dependencies.SmartDynamicInfo.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
        }

        // Each disk needs at least two SMART samples to alert, and its free-fall count must have
        // risen from the oldest sample (Last) to the newest (First) by at least the threshold. The
        // alert is stamped with its newest sample's time.
        return
            dependencies.SmartDynamicInfo
                .GroupBy(sample=>sample.ItemId)
                .ToDictionary(group => group.Key, group => group.ToList().OrderByDescending( sample => sample.Timestamp))
                .Where(kvp => kvp.Value.Count() >= 2
                    && kvp.Value.First().Data.FreeFallCount?.RawValue > kvp.Value.Last().Data.FreeFallCount?.RawValue
                    && kvp.Value.First().Data.FreeFallCount?.RawValue - kvp.Value.Last().Data.FreeFallCount?.RawValue >= parameters.FreeFallCountIncreasedThreshold)
                .Select(kvp => new AlertDatatypeItem<StorageIncreasedFreeFallAlert>
                {
                    ItemId = kvp.Key,
                    Severity = SeverityType.Important,
                    Timestamp = kvp.Value.First().Timestamp,
                    Item = new StorageIncreasedFreeFallAlert
                    {
                    }
                })
                .ToList();
    }
}
