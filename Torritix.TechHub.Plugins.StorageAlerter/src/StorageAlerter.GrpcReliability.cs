/*
 * Turns the NVMe SMART samples in a gRPC alert request into one reliability alert per drive. The
 * dependency message is unpacked, its sample collections are flattened and reduced to one sample
 * per ItemId, and each sample becomes an alert. The alert's status level comes from
 * EvaluateReliabilityStatusLevel applied to its HealthInfo, and the drive's Eppid is looked up in
 * SmartStaticInfo. The projection is deferred, so the warnings and UtcNow timestamps are produced
 * only when the caller enumerates the result.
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
using Torritix.TechHub.AnalyticsDatatypes.Enums;
using System.ComponentModel.DataAnnotations;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Analytics methods for Storage Alerter Plugin
    /// </summary>
    public partial class StorageAlerter
    {
        /// <summary>
        /// Analytics method for Reliability Alert
        /// </summary>
        /// <param name="request">GrpcEvaluateAlertRequest</param>
        /// <param name="serverCallContext">ServerCallContext</param>
        /// <returns>GrpcEvaluateAlertResponse</returns>
        [AnalyticsMethodRegistration("ReliabilityAlert", typeof(ReliabilityAlertParameters), typeof(ReliabilityAlertDependencies),
            Category = "Storage Alert", Description = "returns reliability alert")]
        public async Task<IEnumerable<AlertDatatypeItem<StorageReliabilityAlert>>> EvaluateReliabilityAlert(GrpcEvaluateAlertRequest request, ServerCallContext serverCallContext)
        {
          
                ReliabilityAlertDependencies? dependencies = request.Dependencies?.Unpack<ReliabilityAlertDependencies>();

                // DistinctBy keeps the first sample seen per ItemId in collection order, not the
                // newest one: if drive A appears in two collections, the sample from the earlier
                // collection is used.
                IEnumerable<CollectionSample<SmartNvmeInfo>> nvmeSamples = dependencies.SmartNvmeInfoCollection
                    .SelectMany(collection => collection.Items)
                    .DistinctBy(sample => sample.ItemId);

                IEnumerable<AlertDatatypeItem<StorageReliabilityAlert>> alerts = nvmeSamples.Select(sn =>
                {
                    // A missing static record or a blank Eppid only logs a warning; the drive
                    // still gets an alert, with a null or blank Eppid.
                    if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == sn.ItemId)?.Data.Eppid))
                    {
                        _log.Warning($"No eppid found for this storage {sn.ItemId}", memberName: "EvaluateReliabilityAlert");
                    }

                    return new AlertDatatypeItem<StorageReliabilityAlert>(
                        new()
                        {
                            Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == sn.ItemId)?.Data.Eppid,
                            StatusLevel = EvaluateReliabilityStatusLevel(sn.Data.HealthInfo),
                            AvailableSpareSpace = sn.Data.HealthInfo.AvailableSpare,
                            PercentageUsed = sn.Data.HealthInfo.PercentageUsed
                        },
                        sn.ItemId, DateTimeOffset.UtcNow);
                });           

            // Nothing is awaited, so the task completes at once with the deferred sequence; each
            // enumeration repeats the lookups and the logging.
            return alerts;        
        }
    }
}
