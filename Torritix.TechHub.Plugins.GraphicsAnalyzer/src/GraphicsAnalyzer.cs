/*
 * Computes per-item statistics over AMD GPU samples within a time window, and holds the conversion
 * into NumericalStatistics that both this and the NVIDIA analysis use. RunAmdGraphicsAnalysis
 * follows the same path as the NVIDIA entry point. It requires non-empty dependency samples,
 * filters them to the window and groups them by item id. It then analyzes either the one requested
 * id or every grouped id. AnalyzeAmdGraphicsByItemId returns null for an id without samples, and
 * callers drop such ids.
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
/// This plugin is primarily to analyze AMD integrated graphic data.
/// </summary>
public partial class GraphicsAnalyzer
{
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<AmdGraphicsAnalysis>> RunAmdGraphicsAnalysis(
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        AmdGraphicsAnalyzerDependencies? dependencies,
        CancellationToken ct
    )
    {
        // A null record or an empty sample sequence throws; samples that all lie outside the
        // window still pass and give an empty list.
        if (!(dependencies?.AmdGraphicDynamicInfo.Any() ?? false))
        {
            throw new InsufficientAnalyticsDependenciesException(
                "Lack of AmdGraphicDynamicInfo dependency data"
            );
        }

        // Logs "<all>" for an id whose IsAll is set, otherwise the id itself, with the window
        // bounds.
        _log.Trace(
            $"{nameof(RunAmdGraphicsAnalysis)}: Analyze collection data with itemID = "
                + $"\"{(itemId.IsAll ? "<all>" : itemId)}\", "
                + $"fromTime = {fromTime}, "
                + $"toTime = {toTime}"
        );

        var groupedDynamicData = GroupSamplesByItemId(
            dependencies
            .AmdGraphicDynamicInfo.Where(x => x.Timestamp.Between(fromTime, toTime))
            .ToList()
        );

        // A specific id yields at most one item, or an empty list when the id has no samples in
        // the window.
        if (itemId.IsSpecific)
        {
            if (AnalyzeAmdGraphicsByItemId(itemId, fromTime, toTime, groupedDynamicData) is null)
            {
                return new List<AnalysisDatatypeItem<AmdGraphicsAnalysis>>();
            }
            return new List<AnalysisDatatypeItem<AmdGraphicsAnalysis>>
            {
                new(
                    AnalyzeAmdGraphicsByItemId(itemId, fromTime, toTime, groupedDynamicData)!,
                    itemId,
                    DateTimeOffset.UtcNow
                )
            };
        }

        // For all ids, each group is analyzed and null results are removed, which the
        // null-forgiving ToList relies on.
        return groupedDynamicData
            .Keys.Select(
                id =>
                {
                    var result = AnalyzeAmdGraphicsByItemId(
                        id,
                        fromTime,
                        toTime,
                        groupedDynamicData
                    );

                    return result is null
                        ? null
                        : new AnalysisDatatypeItem<AmdGraphicsAnalysis>(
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
    private AmdGraphicsAnalysis? AnalyzeAmdGraphicsByItemId(
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        Dictionary<ItemId, List<CollectionSample<AmdGraphicDynamicInfo>>> dynamicSamples
    )
    {
        // An id missing from the grouping is logged as an error and reported as null.
        if (
            !dynamicSamples.TryGetValue(itemId, out var dynamicData)
        )
        {
            _log.Error(
                $"{nameof(AnalyzeAmdGraphicsByItemId)} - no valid {nameof(AmdGraphicDynamicInfo)} sample of item id {itemId} for analysis"
            );
            return null;
        }

        // Usage readings without a value count as 0, so they enter the statistics and pull the
        // average down.
        var gpuUtilizationStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.Usage ?? 0).OfType<uint>()
        );
        var gpuFrequencyStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.CurrentGpuFrequencyInKhz).OfType<uint>()
        );
        var memoryFrequencyStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.CurrentMemoryFrequencyInKhz).OfType<uint>()
        );
        // Temperature and fan readings are filtered as float; OfType keeps only non-null elements,
        // so absent readings are left out rather than counted as zero.
        var temperatureStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.Temperature).OfType<float>()
        );
        var fanStats = NumericalMeasureHelper.ComputeStatistics(
            dynamicData.Select(d => d.Data.FanPercentage).OfType<float>()
        );
        // Only samples with a fan reading take part in FanSpeed0InPct below.
        var fanSpeedValues = dynamicData.Select(d => d.Data.FanPercentage).Where(d => d.HasValue);

        // GpuUtilization0InPct divides the samples whose Usage is 0 or missing by all samples: 8
        // samples with 2 such readings give 25. FanSpeed0InPct divides zero fan readings by the
        // readings present and is null when none are present.
        return new AmdGraphicsAnalysis()
        {
            GpuUtilization = CreateNumericalStatistics(gpuUtilizationStats),
            GpuUtilization0InPct = dynamicData.Count(d => (d.Data.Usage ?? 0) == 0) * 100f / dynamicData.Count,
            GpuFrequencyInKhz = CreateNumericalStatistics(gpuFrequencyStats),
            MemoryFrequencyInKhz = CreateNumericalStatistics(memoryFrequencyStats),
            TemperatureInCelsius = CreateNumericalStatistics(temperatureStats),
            FanSpeedInPercentage = CreateNumericalStatistics(fanStats),
            FanSpeed0InPct = !fanSpeedValues.Any()
                ? null
                : (
                    fanSpeedValues.Count(d => d.HasValue && d == 0)
                    * 100f
                    / fanSpeedValues.Count()
                ),
        };
    }

    /// <summary>
    /// Carries the AMD samples RunAmdGraphicsAnalysis reads; a null record or an empty sequence
    /// makes that method throw.
    /// </summary>
    [AnalysisDependencies]
    private record AmdGraphicsAnalyzerDependencies(
        IEnumerable<CollectionSample<AmdGraphicDynamicInfo>> AmdGraphicDynamicInfo
    );

    /// <summary>
    /// Create Numerical Statistics with Max, Min and Average
    /// </summary>
    private static NumericalStatistics CreateNumericalStatistics<T>(NumericalMeasureHelper.StatisticsResult<T> o) where T : struct, IComparable<T>, IConvertible, IEquatable<T>
    {
        // Max and Min are boxed and converted to float with Convert.ChangeType, and Average with
        // Convert.ToSingle; each stays null when the helper gave none. A uint maximum of 1500000
        // becomes 1500000f, while integers above 16777216 can lose precision in float.
        return new NumericalStatistics
        {
            Maximum = o.Max is null ? null : (float)Convert.ChangeType(o.Max, typeof(float)),
            Minimum = o.Min is null ? null : (float)Convert.ChangeType(o.Min, typeof(float)),
            Average = o.Average is null ? null : Convert.ToSingle(o.Average),
        };
    }
}
