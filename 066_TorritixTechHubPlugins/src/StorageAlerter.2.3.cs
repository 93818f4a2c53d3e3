using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Evaluate storage instances for a possible storage RawReadErrorRateCrossThreshold Alert.
    /// </summary>
    [AlertMethod("Storage Raw Read Error Rate Cross Threshold Alert", Priority = Priority.Critical, IncludeRawData = IncludeRawData.Never)]
    public TimeSpan EvaluateRawReadErrorRateCrossThresholdAlert(RawReadErrorRateCrossThresholdAlertDependencies dependencies)
        => Evaluate(dependencies, (kvp) =>
        {
            // A missing eppid is logged but does not stop the alert; Eppid is then null or blank.
            if (String.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid))
            {
                _log.Warning(message: $"No eppid found for this storage {kvp.Key}");
            }

            // Normal and Threshold both come from the First() sample, so only one reading per disk
            // feeds this alert.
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
        });
}
