/*
 * Flags hard disks whose reallocated sector count rose between their oldest and newest SMART
 * samples. Samples are grouped per ItemId and sorted newest first, and each group is filtered by
 * the rules below. Each group that passes becomes an alert holding both counts, the eppid from
 * SmartStaticInfo and the configured threshold.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Evaluate storage instances for a possible storage Reallocated Sector Count Increased Alert
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>> EvaluateReallocatedSectorCountIncreasedAlert(
        ItemId itemId,
        ReallocatedSectorCountIncreasedAlertParameters parameters,
        ReallocatedSectorCountIncreasedDependencies dependencies,
        CancellationToken ct)
        => dependencies.SmartDynamicInfo.GroupBy(sample => sample.ItemId).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp)).Where((kvp) =>
        {
            // A comparison needs two samples; with only one, First and Last would be the same
            // sample.
            if (kvp.Value.Count() < 2)
            {
                return false;
            }
            // The group is sorted by descending Timestamp, so Last is the oldest sample and First
            // is the newest.
            SmartDynamicInfo? lastSampleOfCollection = kvp.Value.Last().Data;
            SmartDynamicInfo? firstSampleOfCollection = kvp.Value.First().Data;
            // If the oldest or newest sample has no name, or IsSSD returns true for either of
            // them, the disk is skipped.
            if (String.IsNullOrEmpty(lastSampleOfCollection?.Name)
            || String.IsNullOrEmpty(firstSampleOfCollection?.Name)
            || IsSSD(lastSampleOfCollection)
            || IsSSD(firstSampleOfCollection))
            {
                return false;
            }
            var lastSmartDynamicInfoRawValue = lastSampleOfCollection?.ReallocSectorCount?.RawValue;
            var firstSmartDynamicInfoRawValue = firstSampleOfCollection?.ReallocSectorCount?.RawValue;

            // Both counts must be above zero and below the ceiling, and the newest must exceed the
            // oldest by at least the threshold. Example with ceiling 100 and threshold 5: oldest
            // 10 and newest 16 is a rise of 6, so an alert is raised. Newest 14 is a rise of 4, so
            // there is none. Newest 100 fails the ceiling check.
            return lastSmartDynamicInfoRawValue != null
            && firstSmartDynamicInfoRawValue != null
            && lastSmartDynamicInfoRawValue > 0
            && lastSmartDynamicInfoRawValue < parameters.ReallocatedSectorCountCeiling
            && firstSmartDynamicInfoRawValue > 0
            && firstSmartDynamicInfoRawValue < parameters.ReallocatedSectorCountCeiling
            && firstSmartDynamicInfoRawValue > lastSmartDynamicInfoRawValue
            && firstSmartDynamicInfoRawValue - lastSmartDynamicInfoRawValue >= parameters.ReallocatedSectorCountIncreasedThreshold;
        }).Select((kvp) => new AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>(
           new()
           {
               Eppid = dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid,
               CurrentReallocSectorCount = kvp.Value.First().Data.ReallocSectorCount.RawValue,
               PreviousReallocSectorCount = kvp.Value.Last().Data.ReallocSectorCount.RawValue,
               ReallocatedSectorCountIncreasedThreshold = parameters.ReallocatedSectorCountIncreasedThreshold,
           },
           kvp.Key,
           DateTimeOffset.UtcNow
       )).ToList();
}
