/*
 * Raises a wear-leveling alert for each SSD whose newest SMART sample has a wear-leveling raw
 * count inside a configured band and whose model name contains one of the configured substrings.
 * Samples are grouped per item and ordered newest first. A filter then picks the items, and a
 * projection builds one alert for each, looking up the EPPID and model name in the static SMART
 * data.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    [AlertMethod]
    private List<AlertDatatypeItem<StorageHighWearLevelingCountAlert>> EvaluateHighWearLevelingCountAlert(ItemId itemId, HighWearLevelingCountAlertParameters parameters,
        HighWearLevelingCountAlertDependencies dependencies, CancellationToken ct)
    {
        // Descending timestamp order makes First() the newest sample for each item.
        return dependencies.SmartDynamicInfo
            .GroupBy(sample => sample.ItemId).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp))
            .Where(kvp =>
            {
                var newestSample = kvp.Value.First();
                SmartDynamicInfo di = newestSample.Data;
                bool isSSD = di != null && IsSSD(di);

                // A disk counts as an SSD when its Name is "SSD", in any case (see IsSSD). Anything
                // else never alerts.
                if (di != null && isSSD)
                {
                    // The model name comes from the first static record for the item. No record,
                    // or an empty name, means no alert.
                    string? modelName = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.ModelName;
                    // Filter disks with no model name
                    if (!string.IsNullOrEmpty(modelName))
                    {
                        // A missing raw count logs a warning below and skips the item.
                        ulong? currentHighWearLevelingCount = di.WearLevelingCount?.RawValue;
                        if (currentHighWearLevelingCount.HasValue)
                        {
                            // The band is half-open: with threshold 100 and ceiling 1000, counts
                            // 100 and 999 alert but 1000 does not. The name match ignores case.
                            if (StringContainsAnyOf(modelName, parameters.DiskModelNameContains, StringComparison.OrdinalIgnoreCase)
                                && currentHighWearLevelingCount >= parameters.HighWearLevelingCountThreshold
                                && currentHighWearLevelingCount < parameters.HighWearLevelingCountCeiling)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            _log.Warning($"Telemetry reported model {modelName} but value was null for this disk {kvp.Key}");
                        }
                    }
                }

                return false;
            })
            .Select(kvp =>
            {
                var newestSample = kvp.Value.First();
                // Find the EPPID for this item
                string? eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid;
                // A blank EPPID only logs a warning, and the alert is still produced with that
                // value.
                if (string.IsNullOrWhiteSpace(eppid))
                {
                    _log.Warning($"No eppid found for this storage {kvp.Key}");
                }
                // The model name is looked up again in the static data. The current count is the
                // newest sample's raw value, which the filter has already found present.
                return new AlertDatatypeItem<StorageHighWearLevelingCountAlert>(new StorageHighWearLevelingCountAlert
                {
                    Eppid = eppid,
                    ModelName = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.ModelName,
                    HighWearLevelingCountThreshold = parameters.HighWearLevelingCountThreshold,
                    HighWearLevelingCountCeiling = parameters.HighWearLevelingCountCeiling,
                    CurrentHighWearLevelingCount = newestSample.Data.WearLevelingCount?.RawValue
                }, kvp.Key, DateTimeOffset.UtcNow);

            }).ToList();
    }
}
