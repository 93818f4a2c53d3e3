/*
 * Builds one reallocated sector count alert for a disk from its ordered SMART dynamic samples. The
 * normalized count and its threshold come from the first sample, the padding comes from the
 * parameters, and the eppid comes from the SmartStaticInfo entry with the same ItemId.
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
    /// Builds the storage ReallocatedSectorCountCrossThreshold Alert of a disk that EvaluateReallocatedSectorCountCrossThresholdAlert selected.
    /// </summary>
    private AlertDatatypeItem<StorageReallocatedSectorCountCrossThresholdAlert> ToAlert(KeyValuePair<ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>> kvp, ReallocatedSectorCountCrossThresholdAlertParameters parameters, ReallocatedSectorCountCrossThresholdAlertDependencies dependencies)
        {
            // A missing or blank eppid is only logged; the alert is still returned with that
            // value.
            if (String.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid))
            {
                _log.Warning(msg: $"No eppid found for this storage {kvp.Key}");
            }
            
            // The sample sequence must not be empty, because First throws on an empty one. The
            // padding is copied into the alert as given and is not applied to the threshold here.
            return new AlertDatatypeItem<StorageReallocatedSectorCountCrossThresholdAlert>(
               new()
               {
                   Eppid = dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid,
                   ReallocSectorCountNormalized = kvp.Value.First().Data.ReallocSectorCount.Normal,
                   ReallocSectorCountThreshold = kvp.Value.First().Data.ReallocSectorCount.Threshold,
                   ReallocSectorCountThresholdPadding = parameters.ReallocSectorCountThresholdPadding
               },
               kvp.Key,
               DateTimeOffset.UtcNow
           );
        }
}
