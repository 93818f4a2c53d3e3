/*
 * Computes per-item statistics over NVIDIA GPU samples within a time window.
 * RunNvidiaGraphicAnalysis checks that dependency samples exist, keeps those timestamped between
 * fromTime and toTime, and groups them by item id with GroupSamplesByItemId. It then hands each
 * group to AnalyzeNvidiaGraphicsByItemId. That method turns each metric into maximum, minimum and
 * average through NumericalMeasureHelper and CreateNumericalStatistics, and adds the share of
 * samples whose utilization or fan reading is zero. A null analysis means the id had no group, and
 * that id is left out of the result.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// This plugin is primarily to analyze NVIDIA graphic data.
/// </summary>
public partial class GraphicsAnalyzer
{
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<NvidiaGraphicsAnalysis>> RunNvidiaGraphicAnalysis(
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        NvidiaGraphicAnalyzerDependencies? dependencies,
        CancellationToken ct
    )
    {
        // Throws when the dependency record is null or holds no samples at all; this check runs
        // before the time filter, so samples that all fall outside the window pass it and lead to
        // an empty result instead.
        if (!(dependencies?.NvidiaGraphicDynamicInfo.Any() ?? false))
        {
            throw new InsufficientAnalyticsDependenciesException(
                "Lack of NvidiaGraphicDynamicInfo dependency data"
            );
        }

        // Logs the requested id, or "<all>" when it is not specific, together with the window
        // bounds.
        _log.Trace(
            $"{nameof(RunNvidiaGraphicAnalysis)}: Analyze collection data with itemID = "
                + $"\"{(itemId.IsSpecific ? itemId : "<all>")}\", "
                + $"fromTime = {fromTime}, "
                + $"toTime = {toTime}"
        );

        // Only samples timestamped within the window are grouped; the resulting dictionary is only
        // read by the per-item analyses below.
        var groupedDynamicData = GroupSamplesByItemId(
            dependencies
            .NvidiaGraphicDynamicInfo.Where(x => x.Timestamp.Between(fromTime, toTime))
            .ToList()
        );

        // For a specific id the result holds at most one item: an id with no samples in the window
        // gives an empty list rather than an exception.
        if (itemId.IsSpecific)
        {
            if (AnalyzeNvidiaGraphicsByItemId(itemId, groupedDynamicData) is null)
            {
                return new List<AnalysisDatatypeItem<NvidiaGraphicsAnalysis>>();
            }
            return new List<AnalysisDatatypeItem<NvidiaGraphicsAnalysis>>
            {
                new(
                    AnalyzeNvidiaGraphicsByItemId(itemId, groupedDynamicData)!,
                    itemId,
                    DateTimeOffset.UtcNow
                )
            };
        }

        // Without a specific id, each grouped id yields one item, stamped with the current UTC
        // time; null analyses are filtered out, which is what makes the null-forgiving ToList
        // valid.
        return groupedDynamicData
            .Keys.Select(
                id =>
                {
                    var result = AnalyzeNvidiaGraphicsByItemId(id, groupedDynamicData);

                    return result is null
                        ? null
                        : new AnalysisDatatypeItem<NvidiaGraphicsAnalysis>(
                            result,
                            id,
                            DateTimeOffset.UtcNow
                        );
                }
            )
            .Where(r => r is not null)
            .ToList()!;
    }

    /// <summary>
    /// <para>Analyze the data</para>
    /// </summary>
    private NvidiaGraphicsAnalysis? AnalyzeNvidiaGraphicsByItemId(
        ItemId itemId,
        Dictionary<ItemId, List<CollectionSample<NvidiaGraphicDynamicInfo>>> dynamicSamples
    )
    {
        // An id absent from the grouping is logged as an error and reported as null, which both
        // callers treat as no result for that id.
        if (
            !dynamicSamples.TryGetValue(itemId, out var dynamicData)
        )
        {
            _log.Error(
                $"{nameof(AnalyzeNvidiaGraphicsByItemId)} - no valid {nameof(NvidiaGraphicDynamicInfo)} sample of item id {itemId} for analysis"
            );
            return null;
        }

        // Readings with no value count as 0 here, so they lower the average and can set the
        // minimum; the ?? makes every element a uint, so OfType drops nothing.
        var gpuUtilizationStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.GpuUtilization ?? 0).OfType<uint>()
        );
        // Frequency, memory, temperature and fan readings get no default, and OfType keeps only
        // elements that are non-null values of the given type, so absent readings are skipped
        // instead of counted as zero.
        var gpuFrequencyStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.CurrentGpuFrequencyInKhz).OfType<uint>()
        );
        var memoryUtilizationStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.MemUtilization ?? 0).OfType<uint>()
        );
        var availableMemoryStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.AvailableMemoryMb).OfType<uint>()
        );
        var totalMemoryStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.TotalMemoryMb).OfType<uint>()
        );
        var memoryFrequencyStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.CurrentMemoryFrequencyInKhz).OfType<uint>()
        );
        var engineUtilizationStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.EngineUtilization ?? 0).OfType<uint>()
        );
        var busUtilizationStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.BusUtilization ?? 0).OfType<uint>()
        );
        var temperatureStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.TemperatureCelsius).OfType<int>()
        );
        var fanSpeedStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.FanSpeedPercent).OfType<uint>()
        );
        // Only samples that report a fan speed take part in the fan zero share below.
        var fanSpeedValues = dynamicData
            .Select(d => d.Data.FanSpeedPercent)
            .Where(d => d.HasValue);
        // Each utilization 0InPct value is the percentage of all samples whose reading is 0 or
        // missing: 10 samples, 3 at 0 and 1 without a value, give 4 * 100 / 10 = 40.
        // FanSpeed0InPct instead divides by the samples that have a fan reading and is null when
        // none do: 3 readings with one 0 give 100 / 3 ≈ 33.3.
        return new NvidiaGraphicsAnalysis()
        {
            GpuUtilization = CreateNumericalStatistics(gpuUtilizationStats),
            GpuUtilization0InPct = dynamicData.Count(d => (d.Data.GpuUtilization ?? 0) == 0) * 100f / dynamicData.Count,
            GpuFrequencyInKhz = CreateNumericalStatistics(gpuFrequencyStats),
            MemoryUtilization = CreateNumericalStatistics(memoryUtilizationStats),
            MemoryUtilization0InPct = dynamicData.Count(d => (d.Data.MemUtilization ?? 0) == 0) * 100f / dynamicData.Count,
            AvailableMemoryInMb = CreateNumericalStatistics(availableMemoryStats),
            TotalMemoryInMb = CreateNumericalStatistics(totalMemoryStats),
            MemoryFrequencyInKhz = CreateNumericalStatistics(memoryFrequencyStats),
            EngineUtilization = CreateNumericalStatistics(engineUtilizationStats),
            EngineUtilization0InPct = dynamicData.Count(d => (d.Data.EngineUtilization ?? 0) == 0) * 100f / dynamicData.Count,
            BusUtilization = CreateNumericalStatistics(busUtilizationStats),
            BusUtilization0InPct = dynamicData.Count(d => (d.Data.BusUtilization ?? 0) == 0) * 100f / dynamicData.Count,
            TemperatureInCelsius = CreateNumericalStatistics(temperatureStats),
            FanSpeedInRpm = CreateNumericalStatistics(fanSpeedStats),
            FanSpeed0InPct = !fanSpeedValues.Any()
                ? null
                : (
                    fanSpeedValues.Where(d => d is 0).Count()
                    * 100f
                    / fanSpeedValues.Count()
                ),
        };
    }

    /// <summary>
    /// Carries the NVIDIA samples RunNvidiaGraphicAnalysis reads; a null record or an empty
    /// sequence here makes that method throw.
    /// </summary>
    [AnalysisDependencies]
    private record NvidiaGraphicAnalyzerDependencies(
        IEnumerable<CollectionSample<NvidiaGraphicDynamicInfo>> NvidiaGraphicDynamicInfo
    );
}
