/*
 * Produces one thermal health alert per NVMe drive from the samples in a gRPC request. The sample
 * collections are flattened and cut down to one sample per ItemId. Each sample becomes an alert
 * whose status level is computed by EvaluateThermalHealthStatusLevel from HealthInfo, alongside
 * the current temperature and the warning and critical temperature times copied from that
 * HealthInfo. The Eppid placed in the alert comes from SmartStaticInfo, not from the NVMe sample.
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
    /// <summary>
    /// Analytics methods for Storage Alerter Plugin
    /// </summary>
    public partial class StorageAlerter
    {
        /// <summary>
        /// Analytics method for Thermal Health Status alert
        /// </summary>
        /// <param name="request">GrpcEvaluateAlertRequest</param>
        /// <param name="serverCallContext">ServerCallContext</param>
        /// <returns>GrpcEvaluateAlertResponse</returns>
        [AnalyticsMethodRegistration("ThermalHealthStatusAlert", typeof(ThermalHealthStatusAlertParameters), typeof(ThermalHealthStatusAlertDependencies),
            Category = "Storage Alert", Description = "returns thermal health status alert")]
        public async Task<IEnumerable<AlertDatatypeItem<StorageThermalHealthStatusAlert>>> EvaluateThermalHealthStatusAlert(GrpcEvaluateAlertRequest request, ServerCallContext serverCallContext)
        {
           
                ThermalHealthStatusAlertParameters? parameters = request.Parameters?.Unpack<ThermalHealthStatusAlertParameters>();
                ThermalHealthStatusAlertDependencies? dependencies = request.Dependencies?.Unpack<ThermalHealthStatusAlertDependencies>();

                // Reversing before DistinctBy keeps the last sample per ItemId in flattened order:
                // collections [A1, B1] and [A2] reverse to A2, B1, A1, leaving A2 and B1. Grouping
                // by ItemId then gives one sample per group, and Take(1) after ordering by Eppid
                // keeps that sample.
                IEnumerable<CollectionSample<SmartNvmeInfo>> smartNvmeInfoCollection = dependencies.SmartNvmeInfoCollection.SelectMany(collection => collection.Items)
                                                                      .Reverse()
                                                                      .DistinctBy(sample => sample.ItemId)
                                                                      .GroupBy(sample => sample.ItemId)
                                                                      .Select(group => group.OrderByDescending(sample => sample?.Eppid)
                                                                      .Take(1)).SelectMany(group => group);

                // The projection is deferred, so the lookups, warnings and UtcNow stamps run each
                // time the result is enumerated.
                IEnumerable<AlertDatatypeItem<StorageThermalHealthStatusAlert>> alerts = smartNvmeInfoCollection.Select(sn =>
                {
                    // A drive without a static record, or with a blank Eppid, is logged but still
                    // gets an alert.
                    if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == sn.ItemId)?.Data.Eppid))
                    {
                        _log.Warning($"No eppid found for this storage {sn.ItemId}", memberName: "EvaluateThermalHealthStatusAlert");
                    }

                    return new AlertDatatypeItem<StorageThermalHealthStatusAlert>(
                        new()
                        {
                            Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == sn.ItemId)?.Data.Eppid,
                            StatusLevel = EvaluateThermalHealthStatusLevel(sn.Data.HealthInfo),
                            CurrentTemp = sn.Data.HealthInfo.CurrentTemp,
                            WarningTempTime = sn.Data.HealthInfo.WarningTempTime,
                            CriticalCompTime = sn.Data.HealthInfo.CriticalCompTime
                        },
                        sn.ItemId, DateTimeOffset.UtcNow);
                });            

            // The method awaits nothing, so the task completes immediately with the lazy sequence.
            return alerts;
        }
    }
}
