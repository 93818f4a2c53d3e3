/*
 * Raises a write-activity alert for each physical disk whose cumulative written megabytes grew by
 * at least the configured number of gigabytes between the oldest and newest samples. Samples are
 * grouped per item and sorted newest first. Each passing item then gets one alert, with its EPPID
 * taken from the static disk data.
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
    private List<AlertDatatypeItem<StorageHighWriteActivityAlert>> EvaluateHighWriteActivityAlert(ItemId itemId, HighWriteActivityAlertParameters parameters,
        HighWriteActivityAlertDependencies dependencies, CancellationToken ct)
    {

        return dependencies.PhysicalDiskDynamicInfo
            .GroupBy(sample => sample.ItemId).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp))
            .Where(kvp =>
            {
                // Get the two measurements
                long? newMb = kvp.Value.First().Data.ByteWriteInMB;
                // The descending sort makes Last() the oldest sample. With a single sample, both
                // ends are the same sample and the difference is zero.
                long? oldMb = kvp.Value.Last().Data.ByteWriteInMB;

                long? mbDiff = newMb - oldMb;

                // mbDiff / 1024 is long division done before the float conversion, so it
                // truncates. For example, 11000 MB gives 10, which alerts at threshold 10 but not
                // at 11. A null on either reading yields null, and the comparison below is then
                // false.
                float? gbDiff = mbDiff / 1024;

                if (gbDiff >= parameters.WriteThresholdInGb)
                {
                    return true;
                }

                return false;
            })
            .Select(kvp =>
            {
                // Find the EPPID for this item
                string? eppid = dependencies.PhysicalDiskStaticInfo.Where(ds => ds.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid;
                // A blank EPPID only logs a warning, and the alert is still built.
                if (string.IsNullOrWhiteSpace(eppid))
                {
                    _log.Warning($"No eppid found for this storage {kvp.Key}");
                }
                return new AlertDatatypeItem<StorageHighWriteActivityAlert>(new StorageHighWriteActivityAlert
                {
                    Eppid = eppid,
                    CurrentByteWriteInMB = kvp.Value.First().Data.ByteWriteInMB,
                    PreviousByteWriteInMB = kvp.Value.Last().Data.ByteWriteInMB,
                    WriteThresholdInGb = parameters.WriteThresholdInGb
                }, kvp.Key, DateTimeOffset.UtcNow);
            }).ToList();
    }

}
