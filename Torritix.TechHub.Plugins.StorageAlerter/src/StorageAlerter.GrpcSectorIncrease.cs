/*
 * Builds reallocated-sector-increase alerts for hard drives that have at least two
 * SmartDynamicInfo samples. Parameters and dependencies are unpacked from the request, the samples
 * are grouped per ItemId and sorted newest first, and drives whose newest sample IsSSD reports as
 * solid state are dropped. Each remaining drive yields an alert holding its newest and oldest raw
 * counts together with the configured threshold. No comparison with the threshold is made in this
 * method, so every qualifying drive gets an alert.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using _alertDatatypeMetadata = Torritix.TechHub.Metadata.AlertDatatypeMetadata;
using OperationDuration = Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyticsMethodRegistration<Torritix.TechHub.Metadata.AlertDatatypeMetadata>.OperationDuration;

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAlerter
    {
        /// <summary>
        /// Analytics method for Reallocated sector count increased alert
        /// </summary>
        /// <param name="request">GrpcEvaluateAlertRequest</param>
        /// <param name="serverCallContext">ServerCallContext</param>
        /// <returns>GrpcEvaluateAlertResponse</returns>
        [AnalyticsMethodRegistration("ReallocatedSectorCountIncreasedAlert", typeof(ReallocatedSectorCountIncreasedAlertParameters), typeof(ReallocatedSectorCountIncreasedDependencies),
            Category = "Storage Alert", Description = "returns reallocated sector count increased alert")]
        public async Task<IEnumerable<AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>>> EvaluateReallocatedSectorCountIncreasedAlert(GrpcEvaluateAlertRequest request, ServerCallContext serverCallContext)
        {
            ReallocatedSectorCountIncreasedAlertParameters? parameters = request.Parameters?.Unpack<ReallocatedSectorCountIncreasedAlertParameters>();
            ReallocatedSectorCountIncreasedDependencies? dependencies = request.Dependencies?.Unpack<ReallocatedSectorCountIncreasedDependencies>();
            // If either message is missing, the call ends with an empty sequence rather than an
            // error.
            if (parameters == null || dependencies == null)
            {
                return Enumerable.Empty<AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>>();
            }

                // Distinct removes repeated samples by the sample type's equality before grouping.
                // For drive A with samples at t1, t2 and t3, the group is ordered t3, t2, t1;
                // drive B, with only one sample, is dropped by Count() > 1.
                IEnumerable<KeyValuePair<Sdk.Common.Identifiers.ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>>> dynamicSampleCollection = dependencies.SmartDynamicInfoCollection.SelectMany(collection => collection.Items).Distinct().GroupBy(sample => sample.ItemId).Where(group => group.Count() > 1).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp)).Where(kvp => kvp.Key != null && !IsSSD(kvp.Value.First().Data));

           
                // Last is the oldest sample in the group, so with t3, t2, t1 the previous count
                // comes from t1, and t2 is ignored.
                IEnumerable<AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>> alerts = dynamicSampleCollection.Select(kvp =>
                {
                    if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid))
                    {
                        _log.Warning($"No eppid found for this storage {kvp.Key}", memberName: "EvaluateReallocatedSectorCountIncreasedAlert");
                    }

                    // Samples are ordered newest first, so First is taken as the current
                    // reading and Last as the previous one for the comparison.
                    return new AlertDatatypeItem<StorageReallocatedSectorCountIncreasedAlert>(
                        new()
                        {
                            Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid,
                            CurrentReallocSectorCount = kvp.Value.First().Data.ReallocSectorCount.RawValue,
                            PreviousReallocSectorCount = kvp.Value.Last().Data.ReallocSectorCount.RawValue,
                            ReallocatedSectorCountIncreasedThreshold = parameters.ReallocatedSectorCountIncreasedThreshold
                        },
                        kvp.Key, DateTimeOffset.UtcNow);
                });           

            // The alerts are built lazily when the caller enumerates them, so the warning and the
            // UtcNow stamp happen at that point.
            return alerts;
        }
    }
}
