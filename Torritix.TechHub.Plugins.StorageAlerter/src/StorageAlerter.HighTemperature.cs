using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins {
    public partial class StorageAlerter : BaseAlerterPlugin {
        [BaseAlerter.AlertMethodAttribute]
        private System.Collections.Generic.List<Torritix.TechHub.Common.AlertDatatypeItem<Torritix.TechHub.AnalyticsDatatypes.StorageHighTemperatureAlert>> EvaluateStorageHighTemperatureAlert(Torritix.TechHub.Sdk.Common.Identifiers.ItemId itemId, Torritix.TechHub.AnalyticsDatatypes.HighTemperatureAlertParameters parameters, HighTemperatureAlertDependencies dependencies, System.Threading.CancellationToken ct) {
            // Both dependency sets are required, so missing data throws instead of yielding an
            // empty result.
            if (!System.Linq.Enumerable.Any(dependencies.SmartAnalysis)) {
                throw new Torritix.TechHub.Exceptions.InsufficientAnalyticsDependenciesException("SmartAnalysis");
            }
            if (!System.Linq.Enumerable.Any(dependencies.BatterySessionAnalysis)) {
                throw new Torritix.TechHub.Exceptions.InsufficientAnalyticsDependenciesException("BatterySessionAnalysis");
            }
            // Only solid-state drives are grouped. If none remain, the dictionary is empty and no
            // alerts are produced.
            var samplesByItem = System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.GroupBy(System.Linq.Enumerable.Where(dependencies.SmartAnalysis, sample => sample.Data.Type == Torritix.TechHub.AnalyticsDatatypes.DiskType.Nvme), sample => sample.ItemId), group => group.Key, group => System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.ToList(group), sample => sample.Timestamp));
            // Only the first battery session is read. The emptiness check above ensures
            // FirstOrDefault returns an element here.
            float? hoursOn = System.Linq.Enumerable.FirstOrDefault(dependencies.BatterySessionAnalysis).Data.HoursOn;
            // A null hoursOn makes this comparison false, so no alerts are raised; the machine
            // must have been on for more than one hour.
            if (hoursOn > 1) {
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(samplesByItem, kvp => {
                    // Samples are sorted newest first, so only the most recent reading per drive
                    // is checked. Each group has at least one sample, so First does not throw.
                    var latest = System.Linq.Enumerable.First(kvp.Value).Data;
                    // The four buckets together give the share of time above 50 °C. If any bucket
                    // is null, the sum is null and the drive is not flagged.
                    float? hotPct = latest.Temperature51To60InPct + latest.Temperature61To70InPct + latest.Temperature71To80InPct + latest.TemperatureGreaterThan80InPct;
                    // The comparison is strict, so exactly 40% does not raise an alert.
                    return hotPct > 40f;
                }), kvp => {
                    // A drive with no matching static info still raises an alert, with a null
                    // Eppid.
                    string eppid = System.Linq.Enumerable.FirstOrDefault(dependencies.SmartStaticInfo, info => info.ItemId == kvp.Key)?.Data.Eppid;
                    return new Torritix.TechHub.Common.AlertDatatypeItem<Torritix.TechHub.AnalyticsDatatypes.StorageHighTemperatureAlert>(new Torritix.TechHub.AnalyticsDatatypes.StorageHighTemperatureAlert { Eppid = eppid }, kvp.Key, System.DateTimeOffset.UtcNow);
                }));
            }
            return new System.Collections.Generic.List<Torritix.TechHub.Common.AlertDatatypeItem<Torritix.TechHub.AnalyticsDatatypes.StorageHighTemperatureAlert>>();
        }
        bool StringContainsAnyOf(string str, System.Collections.Generic.IEnumerable<string> subStrs, System.StringComparison option) {
            // A null or empty string, or a null list, counts as no match.
            if (string.IsNullOrEmpty(str) || subStrs == null) { return false; }
            foreach (string subStr in subStrs) {
                if (str.Contains(subStr, option)) { return true; }
            }
            return false;
        }
#if CLASHING_COPY
        // Left out: a second copy of the wear leveling alert, whose IsHighWearLevelingCount and
        // CreateHighWearLevelingCountAlert stand nowhere; EvaluateHighWearLevelingCountAlert (StorageAlerter.HighWearLeveling.cs) is built.
        [BaseAlerter.AlertMethodAttribute]
        private List<AlertDatatypeItem<StorageHighWearLevelingCountAlert>> EvaluateHighProgramEraseCycleCountAlert(ItemId itemId, HighWearLevelingCountAlertParameters parameters, HighWearLevelingCountAlertDependencies dependencies, System.Threading.CancellationToken ct) {
            if (!dependencies.SmartDynamicInfo.Any()) {
                throw new InsufficientAnalyticsDependenciesException("SmartDynamicInfo");
            }
            // Each drive's samples are grouped and ordered newest first before the wear-level
            // check.
            return dependencies.SmartDynamicInfo
                .GroupBy(sample => sample.ItemId)
                .ToDictionary(group => group.Key, group => group
                    .ToList()
                    .OrderByDescending(sample => sample.Timestamp))
                .Where(kvp => IsHighWearLevelingCount(kvp, parameters, dependencies))
                .Select(kvp => CreateHighWearLevelingCountAlert(kvp, parameters, dependencies))
                .ToList();
        }
#endif
    }
}
