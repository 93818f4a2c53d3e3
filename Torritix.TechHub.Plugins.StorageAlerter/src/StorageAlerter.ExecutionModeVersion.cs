/*
 * Keeps SMART dynamic samples from one analytics source, chosen by execution mode, and raises
 * program/erase cycle alerts for SSDs whose available reserved space has reached its threshold.
 * The filter changes the shared SmartDynamicInfo member in place. The evaluator appends its alerts
 * to the shared _analyticsResult list instead of returning them.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Datatypes.Common;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Platform.Common.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf;
using static Torritix.TechHub.Common.Utilities.Constants;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(
    "{349842b8-0c8f-4bdd-aee7-5c4395a47786}",
    "Storage Alerter",
    Description = "Storage Alerter"
    )]
public partial class StorageAlerter : BaseAlerterPlugin
{

    /// <summary>
    /// Does nothing when SmartDynamicInfo has no samples or when mode is neither handled value.
    /// Otherwise it filters samples against the source constant matching the mode.
    /// </summary>
    private void FilterSmartDynamicInfoByMethod(Predicate<string> maybeAnalyticsMethod, AlertExecutionMode mode, ILog log)
    {
        if (SmartDynamicInfo.Samples.Count > 0)
        {
            switch (mode)
            {
                case AlertExecutionMode.FromRawTelemetry:
                    SmartDynamicInfo.FilterSamplesBySource(maybeAnalyticsMethod, TelemetryAnalyticsMethod, log);
                    break;
                case AlertExecutionMode.FromPrecomputedAnalytics:
                    SmartDynamicInfo.FilterSamplesBySource(maybeAnalyticsMethod, AnalyzedAnalyticsMethod, log);
                    break;
            }
        }
    }

    /// <summary>
    /// Each passing item adds one alert to _analyticsResult, so a repeated call appends the same
    /// alerts again.
    /// </summary>
    private void EvaluateHighProgramEraseCycleCountAlert(HighProgramEraseCycleCountAlertParameters parameters,
        HighProgramEraseCycleCountAlertDependencies dependencies)
    {
        dependencies.TelemetrySmartDynamicInfo
            .Where(kvp =>
            {
                // kvp.Value is not sorted here, so this is whichever sample the dependency lists
                // first for the item.
                var firstSample = kvp.Value.First();
                SmartDynamicInfo di = firstSample.Data;
                bool isSSD = IsSSD(di);

                // Normal and Threshold must both be positive, and the alert fires when Normal is
                // at or below Threshold. Normal 8 with Threshold 10 alerts, while Normal 12 does
                // not.
                if (di != null && isSSD && di.AvailableReservedSpace?.Normal > 0 && di.AvailableReservedSpace.Threshold > 0)
                {
                    // For a healthy percent alert, value is inverse (low value alert on normal, because 100% is right)
                    // Only if the threshold falls outside the normal range
                    if (di.AvailableReservedSpace?.Normal <= di.AvailableReservedSpace?.Threshold)
                    {
                        return true;
                    }
                }
                return false;
            })
            .Select(kvp =>
            {
                // Find the EPPID for this item
                string? eppid = dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid;

                // Eppid is null when no static record matches the item. The alert is stamped with
                // the current UTC time.
                return new AlertDatatypeItem<StorageHighProgramEraseCycleCountAlert>(new StorageHighProgramEraseCycleCountAlert
                {
                    Eppid = eppid,
                    CurrentAvailableReservedSpace = kvp.Value.First().Data.AvailableReservedSpace,
                    AvailableReservedSpaceThreshold = kvp.Value.First().Data.AvailableReservedSpace?.Threshold
                }, kvp.Key, DateTimeOffset.UtcNow);

            }).ToList().ForEach(alert => _analyticsResult.Add(alert));
    }

    /// <summary>
    /// A disk counts as an SSD when any of these nine SMART attributes is present. A reading with
    /// all of them null is not an SSD. The argument is dereferenced directly, so it must not be
    /// null.
    /// </summary>
    private static bool IsSSD(SmartDynamicInfo d)
    {
        return d.TotalDataWritten != null || d.TotalDataRead != null || d.NandWrites != null ||
               d.RemainingSpareBlock != null || d.AvailableReservedSpace != null ||
               d.AverageEraseCount != null || d.ReportedUncorrectableErrors != null ||
               d.GrownDefects != null || d.WearLevelingCount != null;
    }


}
