/*
 * Builds one raw read error rate alert for a disk from its ordered SMART dynamic samples, with the
 * eppid taken from the SmartStaticInfo entry that has the same ItemId. This ToAlert overload is
 * told apart from the sector count one by its parameter types.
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
    /// Builds the storage RawReadErrorRateCrossThreshold Alert of a disk that EvaluateRawReadErrorRateCrossThresholdAlert selected.
    /// </summary>
    private AlertDatatypeItem<StorageRawReadErrorRateCrossThresholdAlert> ToAlert(KeyValuePair<ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>> kvp, RawReadErrorRateCrossThresholdAlertDependencies dependencies)
        {
            // When no entry matches or its eppid is blank, a warning is logged but the alert is
            // still returned.
            if (String.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid))
            {
                _log.Warning(msg: $"No eppid found for this storage {kvp.Key}");
            }

            // Only the first sample is read, for both the normalized value and its threshold, so
            // the sequence needs at least one element.
            return new AlertDatatypeItem<StorageRawReadErrorRateCrossThresholdAlert>(
               new()
               {
                   Eppid = dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid,
                   RawReadErrorRateNormalized = kvp.Value.First().Data.RawReadErrorRate.Normal,
                   RawReadErrorRateThreshold = kvp.Value.First().Data.RawReadErrorRate.Threshold,
               },
               kvp.Key,
               DateTimeOffset.UtcNow
           );
        }
}
