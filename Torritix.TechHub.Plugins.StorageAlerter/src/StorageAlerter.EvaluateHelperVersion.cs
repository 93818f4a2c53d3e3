/*
 * Turns each disk entry passed in by Evaluate into a critical free fall alert. The alert pairs the
 * raw free fall counts of the entry's first and last samples with the disk's eppid from
 * SmartStaticInfo and the configured threshold. The attribute sets IncludeRawData to Never.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    /// <summary>
    /// Evaluate storage instances for a possible storage increased FreeFall Alert.
    /// </summary>
    [AlertMethod("Storage Increased FreeFall Alert", Priority = Priority.Critical, IncludeRawData = IncludeRawData.Never)]
    public TimeSpan EvaluateStorageIncreasedFreeFallAlert(IncreasedFreeFallAlertParameters parameters, IncreasedFreeFallAlertDependencies dependencies)
        => Evaluate(dependencies, (kvp) =>
        {
            // A missing or blank eppid only produces a warning; the alert is still built and
            // carries that null or blank eppid.
            if (String.IsNullOrWhiteSpace(dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid))
            {
                _log.Warning(message: $"No eppid found for this storage {kvp.Key}");
            }

            // The sample sequence must not be empty, because First and Last throw on an empty one.
            // The eppid lookup by ItemId is run again here.
            return new AlertDatatypeItem<StorageIncreasedFreeFallAlert>(
               new()
               {
                   Eppid = dependencies.SmartStaticInfo.Where(ss => ss.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid,
                   CurrentFreeFallCount = kvp.Value.First().Data.FreeFallCount.RawValue,
                   PreviousFreeFallCount = kvp.Value.Last().Data.FreeFallCount.RawValue,
                   FreeFallCountIncreasedThreshold = parameters.FreeFallCountIncreasedThreshold,
               },
               kvp.Key,
               DateTimeOffset.UtcNow
           );
        });
}
