using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using _alertDatatypeMetadata = Torritix.TechHub.Metadata.AlertDatatypeMetadata;
using OperationDuration = Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyticsMethodRegistration<Torritix.TechHub.Metadata.AlertDatatypeMetadata>.OperationDuration;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Analytics method for Reallocated sector count too high alert
    /// </summary>
    /// <param name="request">GrpcEvaluateAlertRequest</param>
    /// <param name="serverCallContext">ServerCallContext</param>
    /// <returns>GrpcEvaluateAlertResponse</returns>
    [AnalyticsMethodRegistration("ReallocatedSectorCountTooHighAlert", typeof(ReallocatedSectorCountTooHighAlertParameters), typeof(ReallocatedSectorCountTooHighDependencies),
           Category = "Storage Alert", Description = "returns reallocated sector count too high alert")]
    public async Task<IEnumerable<AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>>> EvaluateReallocatedSectorCountTooHighAlert(GrpcEvaluateAlertRequest request, ServerCallContext serverCallContext)
    {
        // Parameters and Dependencies are optional Any fields, so either unpack can yield null.
        ReallocatedSectorCountTooHighAlertParameters? parameters = request.Parameters?.Unpack<ReallocatedSectorCountTooHighAlertParameters>();
        ReallocatedSectorCountTooHighDependencies? dependencies = request.Dependencies?.Unpack<ReallocatedSectorCountTooHighDependencies>();

        
            IEnumerable<KeyValuePair<Sdk.Common.Identifiers.ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>>> dynamicSampleCollection = dependencies.SmartDynamicInfoCollection.SelectMany(collection => collection.Items).DistinctBy(sample => sample.ItemId).GroupBy(sample => sample.ItemId).Where(group => group.Count() > 1).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Eppid)).Where(kvp =>
            {
                // Only the first sample after the descending Eppid ordering is tested against the
                // limits.
                SmartDynamicInfo ssdi = kvp.Value.First().Data;

                // A drive qualifies only when its count is at least the threshold and below the
                // ceiling. For example, with threshold 10 and ceiling 1000, 10 and 999 alert, but
                // 9 and 1000 do not. A null ReallocSectorCount makes both lifted comparisons
                // false, so that drive is skipped.
                return ssdi != null && !string.IsNullOrEmpty(ssdi.Name) && IsSSD(ssdi) == false && (ssdi.ReallocSectorCount?.RawValue >= parameters.ReallocatedSectorCountTooHighThreshold)
                        && (ssdi.ReallocSectorCount?.RawValue < parameters.ReallocatedSectorCountCeiling);
            });

            // The projection is lazy, so the warning is logged on each enumeration by the caller.
            IEnumerable<AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>> alerts = dynamicSampleCollection.Select(kvp =>
            {
                // A blank or missing Eppid is logged but does not stop the alert; the Eppid field
                // is then null or blank.
                if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid))
                {
                    _log.Warning($"No eppid found for this storage {kvp.Key}", memberName: "EvaluateReallocatedSectorCountTooHighAlert");
                }

                return new AlertDatatypeItem<StorageReallocatedSectorCountTooHighAlert>(
                    new()
                    {
                        Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid,
                        ReallocSectorCount = kvp.Value.First().Data.ReallocSectorCount.RawValue,
                        ReallocatedSectorCountTooHighThreshold = parameters.ReallocatedSectorCountTooHighThreshold
                    },
                    kvp.Key, DateTimeOffset.UtcNow);
            });

              return alerts;
    }
}
