/*
 * Finds non-SSD drives whose newest reallocated-sector raw count lies within a configured band and
 * returns one alert for each. Unlike the gRPC methods, it receives typed parameters and
 * dependencies. It groups SmartDynamicInfo samples by ItemId, drops drives with a single sample,
 * and materializes the alerts into a list before returning.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Google.Protobuf.WellKnownTypes;
using _alertDatatypeMetadata = Torritix.TechHub.Metadata.AlertDatatypeMetadata;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Analytics method for Reallocated sector count too high alert
    /// </summary>
    /// <returns>The alerts of the disks whose count lies between the threshold and the ceiling</returns>
    [AlertMethod]
    private List<AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>> EvaluateReallocatedSectorCountTooHighAlert(Sdk.Common.Identifiers.ItemId itemId, ReallocatedSectorCountTooHighAlertParameters parameters, ReallocatedSectorCountTooHighDependencies dependencies, CancellationToken ct)
    {

        
            IEnumerable<KeyValuePair<Sdk.Common.Identifiers.ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>>> dynamicSampleCollection = dependencies.SmartDynamicInfo.GroupBy(sample => sample.ItemId).Where(group => group.Count() > 1).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp)).Where(kvp =>
            {
                // Only the newest sample is tested against the limits.
                SmartDynamicInfo ssdi = kvp.Value.First().Data;

                // The band is half-open: with threshold 10 and ceiling 100, counts of 10 and 99
                // alert, while 100 does not. A null ReallocSectorCount makes both lifted
                // comparisons false, and a null or empty Name also excludes the drive.
                return ssdi != null && !string.IsNullOrEmpty(ssdi.Name) && IsSSD(ssdi) == false && (ssdi.ReallocSectorCount?.RawValue >= parameters.ReallocatedSectorCountTooHighThreshold)
                        && (ssdi.ReallocSectorCount?.RawValue < parameters.ReallocatedSectorCountCeiling);
            });

            // The warning is logged once per alerting disk, when ToList below runs the projection.
            return dynamicSampleCollection.Select(kvp =>
            {
                // A missing Eppid is logged, but the drive still gets an alert.
                if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid))
                {
                    _log.Warning($"No eppid found for this storage {kvp.Key}", member: "EvaluateReallocatedSectorCountTooHighAlert");
                }

                // The reported count is the newest sample's raw value, the same one the filter
                // tested.
                return new AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>(
                    new()
                    {
                        Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid,
                        ReallocSectorCount = kvp.Value.First().Data.ReallocSectorCount.RawValue,
                        ReallocatedSectorCountTooHighThreshold = parameters.ReallocatedSectorCountTooHighThreshold
                    },
                    kvp.Key, DateTimeOffset.UtcNow);
            }).ToList();
    }
}
