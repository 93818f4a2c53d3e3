/*
 * Raises an alert for each drive whose latest normalized spin-up value has fallen to or below the
 * threshold stored in the same SMART reading. Only the dependencies are unpacked; the limit comes
 * from each sample's SpinUpTime.Threshold, not from request parameters. Samples are grouped by
 * ItemId, reversed and then ordered newest first. Because OrderByDescending is stable, when two
 * samples share a timestamp, the one listed later in the flattened input comes first.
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

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Analytics method for spinup time cross threshold alert
    /// </summary>
    /// <param name="request">GrpcEvaluateAlertRequest</param>
    /// <param name="serverCallContext">ServerCallContext</param>
    /// <returns>GrpcEvaluateAlertResponse</returns>
    [AnalyticsMethodRegistration("SpinUpTimeCrossThresholdAlert", typeof(SpinUpTimeCrossThresholdAlertParameters), typeof(SpinUpTimeCrossThresholdAlertDependencies),
               Category = "Storage Alert", Description = "returns spin up time cross threshold alert")]
    public async Task<IEnumerable<AlertDatatypeItem<StorageSpinUpTimeCrossThresholdAlert>>> EvaluateSpinUpTimeCrossThresholdAlert(GrpcEvaluateAlertRequest request, ServerCallContext serverCallContext)
    {
             SpinUpTimeCrossThresholdAlertDependencies? dependencies = request.Dependencies?.Unpack<SpinUpTimeCrossThresholdAlertDependencies>();

                // Unlike the sector alerts, this keeps single-sample drives and does not exclude
                // SSDs, so every drive with data is checked.
                IEnumerable<KeyValuePair<Sdk.Common.Identifiers.ItemId, IOrderedEnumerable<CollectionSample<SmartDynamicInfo>>>> dynamicSampleCollection = dependencies.SmartDynamicInfoCollection.SelectMany(collection => collection.Items).GroupBy(sample => sample.ItemId).Where(group => group.Count() > 0).ToDictionary(group => group.Key, group => group.Reverse().OrderByDescending(sample => sample.Timestamp));
            

                        // SMART normalized values fall as an attribute degrades, so Normal <=
                        // Threshold marks a crossing. With Threshold 21, Normal 20 alerts, Normal
                        // 21 also alerts, and Normal 100 does not.
                        IEnumerable<AlertDatatypeItem<StorageSpinUpTimeCrossThresholdAlert>> alerts = dynamicSampleCollection.Where(kvp => kvp.Value.First().Data.SpinUpTime.Normal <= kvp.Value.First().Data.SpinUpTime.Threshold).Select(kvp =>
                        {
                            // Missing static data only logs a warning; the alert is still emitted
                            // with whatever Eppid the lookup yields, which may be null.
                            if (string.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid))
                            {
                                _log.Warning($"No eppid found for this storage {kvp.Key}", memberName: "EvaluateSpinUpTimeCrossThresholdAler");
                            }

                            // Samples are ordered newest first, so First supplies both
                            // SpinUpTime.Normal and SpinUpTime.Threshold from the latest reading.
                            return new AlertDatatypeItem<StorageSpinUpTimeCrossThresholdAlert>(
                                new()
                                {
                                    Eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid,
                                    SpinUpTimeNormalized = kvp.Value.First().Data.SpinUpTime.Normal,
                                    SpinUpTimeThreshold = kvp.Value.First().Data.SpinUpTime.Threshold
                                },
                                kvp.Key, DateTimeOffset.UtcNow);
                        });            

       // The filter and projection are deferred and run again on each enumeration of the returned
       // sequence, and nothing is awaited, so the task is already complete when it is returned.
       return alerts;
    }
}
