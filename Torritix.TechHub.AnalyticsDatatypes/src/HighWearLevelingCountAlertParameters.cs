/*
 * Holds two unsigned 64-bit thresholds and a list of model-name strings as IAlertParameters.
 * ToString is overridden so the list prints its items instead of the list's type name.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct HighWearLevelingCountAlertParameters(ulong HighWearLevelingCountThreshold, ulong HighWearLevelingCountCeiling, List<string> DiskModelNameContains) : Metadata.Interfaces.IAlertParameters
{
    public override string ToString()
    {
        return $"{nameof(HighWearLevelingCountAlertParameters)} {{ {nameof(HighWearLevelingCountThreshold)} = {HighWearLevelingCountThreshold}, {nameof(HighWearLevelingCountCeiling)} = {HighWearLevelingCountCeiling}, {nameof(DiskModelNameContains)} = {GetDiskModelNameContains()} }}";
    }

    private string GetDiskModelNameContains()
    {
        // A null list prints as an empty string, so ToString does not fail on it. For example,
        // ["A","B"] prints as A,B.
        if (DiskModelNameContains != null)
        {
            return string.Join(",", DiskModelNameContains);
        }

        return string.Empty;
    }
}
