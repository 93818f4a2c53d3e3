/*
 * Raises a free-fall alert for each item whose SMART free-fall counter rose by at least the
 * configured threshold between the oldest and newest samples. Samples are grouped per item and
 * sorted newest first. Each passing item gets one alert carrying its EPPID and both counter
 * values.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public partial class StorageAlerter
{
    [AlertMethod]
    private List<AlertDatatypeItem<StorageIncreasedFreeFallAlert>> EvaluateIncreasedFreeFallAlert(ItemId itemId, IncreasedFreeFallAlertParameters parameters,
        IncreasedFreeFallAlertDependencies dependencies, CancellationToken ct)
    {
        return dependencies.SmartDynamicInfo
            .GroupBy(sample => sample.ItemId).ToDictionary(group => group.Key, group => group.OrderByDescending(sample => sample.Timestamp))
            .Where(kvp =>
            {
                // Given the descending sort, Last() is the oldest sample and First() is the
                // newest.
                ulong? last = kvp.Value.Last().Data.FreeFallCount?.RawValue;
                ulong? first = kvp.Value.First().Data.FreeFallCount?.RawValue;
                // Checking first >= last before subtracting keeps the unsigned difference from
                // wrapping when the counter drops, and a null reading fails the check. For
                // example, old 3 and new 8 give 5, which alerts at threshold 5.
                if (first >= last)
                {
                    ulong? diff = first - last;
                    if (diff >= parameters.FreeFallCountIncreasedThreshold)
                    {
                        return true;
                    }
                }

                return false;
            })
            .Select(kvp =>
            {
                // Find the EPPID for this item
                string? eppid = dependencies.SmartStaticInfo.Where(ds => ds.ItemId == kvp.Key).FirstOrDefault()?.Data.Eppid;
                // A blank EPPID only logs a warning, and the alert is still built.
                if (string.IsNullOrWhiteSpace(eppid))
                {
                    _log.Warning($"No eppid found for this storage {kvp.Key}");
                }

                return new AlertDatatypeItem<StorageIncreasedFreeFallAlert>(
                    new StorageIncreasedFreeFallAlert
                        { Eppid = eppid, PreviousFreeFallCount = kvp.Value.Last().Data.FreeFallCount?.RawValue, CurrentFreeFallCount = kvp.Value.First().Data.FreeFallCount?.RawValue },
                    kvp.Key, DateTimeOffset.UtcNow);
            }).ToList();
    }
}
