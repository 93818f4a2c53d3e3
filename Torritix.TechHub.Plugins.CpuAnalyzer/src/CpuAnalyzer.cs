/*
 * Turns collected CPU samples into analysis results. RunCpuAnalysis checks the static info and the
 * time-windowed dynamic data, groups both by item, and builds per-CPU results through
 * AnalyzeCpuByItemId; that method derives per-logical-processor usage via
 * GenerateLogicalProcessorAnalysis and throttle figures via CalculateThrottlePercentage. For
 * all-items requests it also adds a "Cpu_total" result: its C-state and usage figures come from
 * AnalyzeTotalCpu, and its throttle figures are copied from a pass over every CPU's samples.
 * RunPackagePowerAnalysis groups power samples by item, sorts them by time and hands them to
 * AnalyzePackagePowerByItemId, which builds a running EWMA series. Both entry points throw when
 * their input is empty or the requested item is unknown.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// The CPU Analyzer plugin analyzes the CPU static info and dynamic data, and will generate CPU analysis results.
/// </summary>
[DtpPlugin("{942c5742-0c84-48d0-8d0a-4583d6b04015}", "CPU Analyzer", "Analyze the data related to CPU")]
public class CpuAnalyzer : BaseAnalyzerPlugin
{
    #region Constants

    private const string Id = "{942c5742-0c84-48d0-8d0a-4583d6b04015}";
    private const string Name = "CPU Analyzer";
    /// <summary>
    /// Passed to the base class by the constructor below.
    /// </summary>
    private const string LogId = "CpuAnlz";
    private const string Description = "Analyze the data related to CPU";
    private const string AnalysisResultItemId = "CpuAnalyzer";

    #endregion

    public CpuAnalyzer(IAgent agent) : base(LogId)
    {
    }

    #region Dependencies

    /// <summary>
    /// Carries the two sample collections that RunCpuAnalysis receives. Both are checked for
    /// emptiness before any grouping.
    /// </summary>
    [AnalysisDependencies]
    private record CpuAnalyzerDependencies(IEnumerable<CollectionSample<CpuDynamicData>> CpuDynamicData,
        IEnumerable<CollectionSample<CpuStaticInfo>> CpuStaticInfo);

    #endregion

    #region Methods

    /// <summary>
    /// Returns one result per CPU plus a "Cpu_total" result when itemId is all, or a single result
    /// for a known CPU. Any other itemId throws.
    /// </summary>
    [AnalysisMethodAttribute()]
    private List<AnalysisDatatypeItem<CpuAnalysis>> RunCpuAnalysis(ItemId itemId, DateTimeOffset fromTime,
        DateTimeOffset toTime, CpuAnalyzerDependencies dependencies, CancellationToken ct)
    {
        // Empty inputs raise InsufficientAnalyticsDependenciesException here, which is distinct
        // from the DtpException used for later failures.
        if (!dependencies.CpuDynamicData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException("Lack of CpuDynamicData data.");
        }

        if (!dependencies.CpuStaticInfo.Any())
        {
            throw new InsufficientAnalyticsDependenciesException("Lack of CpuStaticInfo data.");
        }

        _log.Trace($"{nameof(RunCpuAnalysis)}: Analyze CPU data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}.");

        // Static info is grouped without a time filter, while dynamic data is first limited to the
        // fromTime..toTime window.
        var cpuStaticInfoGroupedByItemId = this.GroupSamplesByItemId(dependencies.CpuStaticInfo.ToList());
        var cpuDynamicInfoGroupedByItemId = this.GroupSamplesByItemId(dependencies.CpuDynamicData
            .Where(x => x.Timestamp.Between(fromTime, toTime)).ToList());

        _log.Debug($"{cpuStaticInfoGroupedByItemId.Keys.Count} CPUs are found in the system.");
        // If no keys survive grouping, there is nothing to analyse, so the method stops here.
        if (!cpuStaticInfoGroupedByItemId.Keys.Any())
        {
            throw new DtpException("No CPU is found in static info, abort the analysis.");
        }

        List<AnalysisDatatypeItem<CpuAnalysis>> cpuAnalysisList = new();
        // This item id names the dynamic stream that holds the total-processor samples. It is used
        // to fetch that stream and, below, to exclude it from the all-CPU throttle pass.
        ItemId overallCpuItemId = new("Cpu_total");

        if (itemId.IsAll)
        {
            // The loop is driven by the CPUs present in static info, so each of those CPUs is
            // looked up in the grouped dynamic data too.
            foreach (var cpuItemId in cpuStaticInfoGroupedByItemId.Keys)
            {
                var cpuAnalysis = AnalyzeCpuByItemId(cpuItemId, cpuStaticInfoGroupedByItemId[cpuItemId],
                    cpuDynamicInfoGroupedByItemId[cpuItemId]);
                cpuAnalysisList.Add(new(cpuAnalysis, cpuItemId, DateTimeOffset.UtcNow));
            }

            // The total item gets C-state and usage figures from its own samples only. It has no
            // throttle figures yet; those are filled in below.
            var totalPhysicalCpuAnalysis = AnalyzeTotalCpu(overallCpuItemId, cpuDynamicInfoGroupedByItemId[overallCpuItemId]);

            // A second pass over every CPU's static info and dynamic samples, minus the total
            // stream, supplies throttle figures. Its logical-processor results are not used.
            var totalCpuAnalysis = AnalyzeCpuByItemId(ItemId.All, dependencies.CpuStaticInfo.ToList(),
                dependencies.CpuDynamicData.Where(x => x.Timestamp.Between(fromTime, toTime) && x.ItemId != overallCpuItemId).ToList());
            // The statistics are copied field by field into a new object. Latest is not among the
            // copied fields.
            totalPhysicalCpuAnalysis.ThrottleStatistics = new NumericalStatistics()
            {
                Maximum = totalCpuAnalysis.ThrottleStatistics.Maximum,
                Minimum = totalCpuAnalysis.ThrottleStatistics.Minimum,
                Average = totalCpuAnalysis.ThrottleStatistics.Average,
                StandardDeviation = totalCpuAnalysis.ThrottleStatistics.StandardDeviation
            };
            // Mode is a collection on the new object, so its values are appended rather than set
            // in the initializer.
            totalPhysicalCpuAnalysis.ThrottleStatistics.Mode.AddRange(totalCpuAnalysis.ThrottleStatistics.Mode);
            totalPhysicalCpuAnalysis.Throttle0InPct = totalCpuAnalysis.Throttle0InPct;
            totalPhysicalCpuAnalysis.Throttle1To25InPct = totalCpuAnalysis.Throttle1To25InPct;
            totalPhysicalCpuAnalysis.Throttle26To50InPct = totalCpuAnalysis.Throttle26To50InPct;
            totalPhysicalCpuAnalysis.Throttle51To75InPct = totalCpuAnalysis.Throttle51To75InPct;
            totalPhysicalCpuAnalysis.Throttle76To100InPct = totalCpuAnalysis.Throttle76To100InPct;

            // The total result is added last, after the per-CPU entries.
            cpuAnalysisList.Add(new(totalPhysicalCpuAnalysis, overallCpuItemId, DateTimeOffset.UtcNow));
            return cpuAnalysisList;
        }
        else if (cpuStaticInfoGroupedByItemId.Keys.Contains(itemId))
        {
            // Single-CPU request: only that CPU's static and dynamic groups are analysed.
            var cpuAnalysis = AnalyzeCpuByItemId(itemId, cpuStaticInfoGroupedByItemId[itemId],
                cpuDynamicInfoGroupedByItemId[itemId]);
            return new List<AnalysisDatatypeItem<CpuAnalysis>>() {
                new(cpuAnalysis, itemId, DateTimeOffset.UtcNow) };
        }

        // Reached when itemId is neither all nor a CPU found in static info.
        throw new DtpException($"Invalid item id {itemId}, abort the analysis.");
    }

    /// <summary>
    /// Flattens every Processors entry of every total-stream sample into one sequence. Only the
    /// TotalPhysicalProcessor part of the result is set.
    /// </summary>
    private static CpuAnalysis AnalyzeTotalCpu(ItemId itemId, List<CollectionSample<CpuDynamicData>> dynamicData)
    {
        if (!dynamicData.Any())
        {
            throw new DtpException($"No dynamic data of item ID {itemId} are found for analysis");
        }

        return new CpuAnalysis
        {
            TotalPhysicalProcessor = GenerateTotalPhysicalProcessorAnalysis(dynamicData.SelectMany(x => x.Data.Processors))
        };
    }

    /// <summary>
    /// Builds per-logical-processor usage from dynamic samples. If the first static sample has a
    /// maximum clock speed, it also computes throttle statistics and bucket percentages.
    /// </summary>
    private CpuAnalysis AnalyzeCpuByItemId(ItemId itemId, List<CollectionSample<CpuStaticInfo>> staticInfo,
        List<CollectionSample<CpuDynamicData>> dynamicData)
    {
        // Both lists must be non-empty; an empty one throws DtpException with the item id.
        if (!staticInfo.Any())
        {
            throw new DtpException($"No static info of item ID {itemId} are not found for analysis");
        }

        if (!dynamicData.Any())
        {
            throw new DtpException($"No dynamic data of item ID {itemId} are not found for analysis");
        }

        // Construct logical processors.
        var names = dynamicData
            .SelectMany(x => x.Data.Processors.Select(ProcessorPerformance => (ProcessorPerformance, x.Timestamp)))
            .GroupBy(p => p.ProcessorPerformance.Name).ToDictionary(g => g.Key, g => g.ToList());

        // The names grouping above pairs each processor entry with its sample's timestamp, so each
        // logical processor gets its entries from all samples, keyed by processor name.
        var cpuAnalysis = new CpuAnalysis();

        foreach (var (name, processorPerformanceList) in names)
        {
            // Usage statistics come from the entries alone. The timestamps are used only to pick
            // the latest reading below.
            var logicalCpuAnalysis = GenerateLogicalProcessorAnalysis(name,
                processorPerformanceList.Select(x => x.ProcessorPerformance));

            // Set the most recent utilization 
            var percentProcessorTimeProcessorPerformance = processorPerformanceList
                .Where(x => x.ProcessorPerformance.PercentProcessorTime.HasValue)
                .OrderByDescending(x => x.Timestamp)
                .FirstOrDefault();

            // FirstOrDefault on an empty sequence of tuples returns the default tuple, so this
            // check means that no entry had a PercentProcessorTime value.
            if (percentProcessorTimeProcessorPerformance != default)
            {
                if (percentProcessorTimeProcessorPerformance.ProcessorPerformance is not null)
                {
                    logicalCpuAnalysis.UsageStatistics.Latest =
                        percentProcessorTimeProcessorPerformance.ProcessorPerformance
                            .PercentProcessorTime;
                }
            }

            // Logical processors are added in dictionary enumeration order of the names.
            cpuAnalysis.LogicalProcessors.Add(logicalCpuAnalysis);
        }

        // Only the first static sample's maximum clock speed is used. With several CPUs this is
        // the first CPU's value.
        var maxClockSpeedMHz = staticInfo?.FirstOrDefault()?.Data.MaxClockSpeedMHz;
        if (!maxClockSpeedMHz.HasValue)
        {
            _log.Error($"no maxClockSpeedMHz or {itemId} is not found in static info, throttle analysis is skipped.");
            // Without a maximum clock speed, the result carries logical-processor data only and no
            // throttle figures.
            return cpuAnalysis;
        }

        List<int> throttlePercentageList = new();
        // The query is lazy and sorted newest first. It is enumerated once by AddRange and again
        // for Latest, so Latest is the throttle percentage of the newest sample.
        var sample = dynamicData.Where(x => x.Data.CurrentClockSpeedMHz.HasValue).ToList()?
            .OrderByDescending(x => x.Timestamp)
        .Select(x => CalculateThrottlePercentage(x.Data.CurrentClockSpeedMHz!.Value, maxClockSpeedMHz!.Value));
        throttlePercentageList.AddRange(sample);

        // Compute statistics for the sample.
        var statisticsResult = NumericalMeasureHelper.ComputeStatistics(
            throttlePercentageList, average: true, min: true, max: true,
            mode: true, stdDev: true, isSample: false);

        // The sample count is the denominator for the bucket percentages below.
        var totalSamples = throttlePercentageList.Count;

        cpuAnalysis.ThrottleStatistics = new()
        {
            Maximum = statisticsResult.Max is null ? null : (float)statisticsResult.Max,
            Minimum = statisticsResult.Min is null ? null : (float)statisticsResult.Min,
            Average = statisticsResult.Average is null ? null : (float)statisticsResult.Average,
            StandardDeviation = statisticsResult.StandardDeviation is null
                ? null
                : (float)statisticsResult.StandardDeviation,
            Latest = sample.FirstOrDefault()
        };

        // Each bucket is its share of samples in percent. For example, throttle values {0, 10, 30,
        // 30} give 25 for 0, 25 for 1–25, 50 for 26–50 and 0 for the rest.
        cpuAnalysis.Throttle0InPct = (float)NumericalMeasureHelper.CountAt(statisticsResult.Distribution, 0) * 100 / totalSamples;
        cpuAnalysis.Throttle1To25InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 1, 25, true, true) * 100 / totalSamples;
        cpuAnalysis.Throttle26To50InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 26, 50, true, true) * 100 / totalSamples;
        cpuAnalysis.Throttle51To75InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 51, 75, true, true) * 100 / totalSamples;
        cpuAnalysis.Throttle76To100InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 76, 100, true, true) * 100 / totalSamples;

        // Find the mode or modes for this sample. This is the value or values that appear most often.
        // For example: Sample = {1, 1, 2, 3, 3}; Modes = {1, 3}
        var modeDictionary = throttlePercentageList
            .GroupBy(s => (ulong)s)
            .ToDictionary(r => r.Key, r => r.Count())
            .OrderByDescending(x => x.Value);

        // With no samples, FirstOrDefault yields a count of 0. No group matches that count, so
        // Mode stays empty.
        var highestFrequencyValue = modeDictionary.FirstOrDefault().Value;
        cpuAnalysis.ThrottleStatistics.Mode.AddRange(modeDictionary
            .Where(x => x.Value == highestFrequencyValue)
            .Select(x => (float?)x.Key));

        return cpuAnalysis;
    }

    /// <summary>
    /// Derives C-state averages and usage statistics for the total processor from every entry
    /// passed in.
    /// </summary>
    private static TotalPhysicalProcessor GenerateTotalPhysicalProcessorAnalysis(IEnumerable<ProcessorPerformance> performanceSamples)
    {
        // Reads one C-state percentage per entry and drops nulls. DefaultIfEmpty supplies a single
        // 0 when none remain, so the average is 0 rather than missing. Only the average is read
        // from the result.
        var averagePercentTime = (Func<ProcessorPerformance, ulong?> getPercentTime) => (float)(NumericalMeasureHelper.ComputeStatistics(
            performanceSamples.Select(pp => getPercentTime(pp))
                .Where(pt => pt.HasValue)
                .Select(pt => pt!.Value).DefaultIfEmpty(),
            false, false, true, false, false, false)
        .Average!);

        var result = new TotalPhysicalProcessor
        {
            C1StatePercentageAverage = averagePercentTime(pp => pp.PercentC1Time),
            C2StatePercentageAverage = averagePercentTime(pp => pp.PercentC2Time),
            C3StatePercentageAverage = averagePercentTime(pp => pp.PercentC3Time),
        };

        var overallPercentage = 100f;
        // C0 is whatever C1–C3 leave of 100. For example, C1 = 15, C2 = 5 and C3 = 0 give C0 = 80.
        result.C0StatePercentageAverage = overallPercentage - result.C1StatePercentageAverage - result.C2StatePercentageAverage - result.C3StatePercentageAverage;

        // Cpu usage Statistics

        var percentProcessorTimeList = performanceSamples
                            .Where(proc => proc.PercentProcessorTime.HasValue)
                            .Select(proc => proc.PercentProcessorTime!.Value)
                            .ToList();

        // Compute statistics for the sample.
        var statisticsResult = NumericalMeasureHelper.ComputeStatistics(
            percentProcessorTimeList, average: true, min: true, max: true,
            mode: true, stdDev: true, isSample: false);

        // The number of entries with a PercentProcessorTime value is the denominator for the usage
        // buckets.
        var totalSamples = percentProcessorTimeList.Count;
        // NumericalStatistics are calculated out of all percentages by taking advantage of ComputStatistics function.
        result.UsageStatistics = new()
        {
            Maximum = statisticsResult.Max is null ? null : (float)statisticsResult.Max,
            Minimum = statisticsResult.Min is null ? null : (float)statisticsResult.Min,
            Average = statisticsResult.Average is null ? null : (float)statisticsResult.Average,
            StandardDeviation = statisticsResult.StandardDeviation is null
                ? null
                : (float)statisticsResult.StandardDeviation,
        };

        // Average cpu usage within a certain interval (i.g. [0, 20+)) out of total cpu usage percentages.
        result.Usage0InPct = (float)NumericalMeasureHelper.CountAt(statisticsResult.Distribution, 0ul) * 100 / totalSamples;
        // The buckets share the same denominator. For example, readings {0, 15, 50, 90} give 25
        // each for 0, 1–20, 41–60 and 81–100.
        result.Usage1To20InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 1ul, 20ul, true, true) * 100 / totalSamples;
        result.Usage21To40InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 21ul, 40ul, true, true) * 100 / totalSamples;
        result.Usage41To60InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 41ul, 60ul, true, true) * 100 / totalSamples;
        result.Usage61To80InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 61ul, 80ul, true, true) * 100 / totalSamples;
        result.Usage81To100InPct = (float)NumericalMeasureHelper.SumInRange(statisticsResult.Distribution, 81ul, 100ul, true, true) * 100 / totalSamples;

        // Find the mode or modes for this sample. This is the value or values that appear most often.
        // For example: Sample = {1, 1, 2, 3, 3}; Modes = {1, 3}
        var modeDictionary = performanceSamples
            .Where(proc => proc.PercentProcessorTime.HasValue)
            .GroupBy(x => x.PercentProcessorTime!.Value)
            .ToDictionary(r => r.Key, r => r.Count())
            .OrderByDescending(x => x.Value);

        // An empty input leaves Mode empty, as no group count equals the default of 0.
        var highestFrequencyValue = modeDictionary.FirstOrDefault().Value;
        result.UsageStatistics.Mode.AddRange(modeDictionary
            .Where(x => x.Value == highestFrequencyValue)
            .Select(x => (float?)x.Key));
        return result;
    }

    /// <summary>
    /// Builds one logical processor's usage statistics, zero-usage-based AverageCpuUsed and modes
    /// from its entries.
    /// </summary>
    private static LogicalProcessor GenerateLogicalProcessorAnalysis(string name, IEnumerable<ProcessorPerformance> performanceSamples)
    {
        var logicalCpuAnalysis = new LogicalProcessor
        {
            Name = name
        };

        // Get a list of PercentProcessorTime values that are not null.
        var percentProcessorTimeList = performanceSamples
                            .Where(proc => proc.PercentProcessorTime.HasValue)
                            .Select(proc => proc.PercentProcessorTime!.Value)
                            .ToList();

        // Compute statistics for the sample.
        var statisticsResult = NumericalMeasureHelper.ComputeStatistics(
            percentProcessorTimeList, average: true, min: true, max: true,
            mode: true, stdDev: true, isSample: false);
        // The count of non-null readings is used to turn the zero-reading count into a percentage.
        var totalSamples = percentProcessorTimeList.Count();

        // NumericalStatistics are calculated out of all percentages by taking advantage of ComputStatistics function.
        logicalCpuAnalysis.UsageStatistics = new()
        {
            Maximum = statisticsResult.Max is null ? null : (float)statisticsResult.Max,
            Minimum = statisticsResult.Min is null ? null : (float)statisticsResult.Min,
            Average = statisticsResult.Average is null ? null : (float)statisticsResult.Average,
            StandardDeviation = statisticsResult.StandardDeviation is null
                ? null
                : (float)statisticsResult.StandardDeviation,
        };

        // Calculate how many samples that value zero accounts for. 
        var zeroUsagePercentage = statisticsResult.Distribution?.GetValueOrDefault(0ul) * 100 / totalSamples ?? 0;
        // A percentage of samples, not a mean. If 25 of 100 samples read 0, zeroUsagePercentage is 25 and
        // AverageCpuUsed is 75. With no samples the nullable division gives null, zeroUsagePercentage becomes 0
        // and the result is 100.
        logicalCpuAnalysis.AverageCpuUsed = 100 - (uint)zeroUsagePercentage;

        // Find the mode or modes for this sample. This is the value or values that appear most often.
        // For example: Sample = {1, 1, 2, 3, 3}; Modes = {1, 3}
        var modeDictionary = performanceSamples
            .Where(proc => proc.PercentProcessorTime.HasValue)
            .GroupBy(x => x.PercentProcessorTime!.Value)
            .ToDictionary(r => r.Key, r => r.Count())
            .OrderByDescending(x => x.Value);

        // When several values tie for the highest count, all of them are added to Mode.
        var highestFrequencyValue = modeDictionary.FirstOrDefault().Value;
        logicalCpuAnalysis.UsageStatistics.Mode.AddRange(modeDictionary
            .Where(x => x.Value == highestFrequencyValue)
            .Select(x => (float?)x.Key));

        return logicalCpuAnalysis;
    }

    /// <summary>
    /// Folds power samples in list order into a running EWMA with period n, recording one point per
    /// sample. The caller must pass samples sorted by time.
    /// </summary>
    private PackagePowerAnalysis AnalyzePackagePowerByItemId(ItemId itemId,
        List<CollectionSample<CpuDynamicPowerData>> powerData, float n = 5f)
    {
        if (!powerData.Any())
        {
            throw new DtpException($"No CpuDynamicPowerData of item ID {itemId} is not found for analysis.");
        }

        PackagePowerAnalysis result = new();

        // N-period EWMA for cpu package power.
        result.N = n;
        // The average starts at 0, so the first points are pulled toward 0. A missing PackagePower
        // value also enters the average as 0.
        float preEWMA = 0;
        foreach (var sample in powerData)
        {
            preEWMA = NumericalMeasureHelper.ExponentiallyWeightedMovingAverage(
                n, preEWMA, sample.Data.PackagePower.GetValueOrDefault());
            // Each point carries the sample time converted to UTC and the running average after
            // that sample.
            AnalyticsDatatypes.EWMA eWma = new()
            {
                CollectionTime = Timestamp.FromDateTimeOffset(sample.Timestamp.ToUniversalTime()),
                Value = preEWMA
            };
            result.Ewma.Add(eWma);
        }

        return result;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns one EWMA series per item when itemId is all, or one series for a known item.
    /// Otherwise it throws.
    /// </summary>
    [AnalysisMethodAttribute()]
    private List<AnalysisDatatypeItem<PackagePowerAnalysis>> RunPackagePowerAnalysis(ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime, PackagePowerAnalyzerDependencies dependencies, CancellationToken ct)
    {
        // Empty input raises InsufficientAnalyticsDependenciesException before any filtering.
        if (!dependencies.CpuDynamicPowerData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException("Lack of CpuDynamicPowerData data.");
        }

        _log.Trace($"{nameof(RunPackagePowerAnalysis)}: Analyze CPU dynamic power data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}.");

        // Only samples inside the fromTime..toTime window are grouped.
        var cpuGroupedByItemId = this.GroupSamplesByItemId(dependencies.CpuDynamicPowerData
            .Where(x => x.Timestamp.Between(fromTime, toTime)).ToList());

        // Empty after windowing means no samples fell inside the requested time range.
        if (!cpuGroupedByItemId.Keys.Any())
        {
            throw new DtpException($"No CPU dynamic power data is found, abort the analysis.");
        }

        if (itemId.IsAll)
        {
            // All-items requests sort each item's samples by time before smoothing. The
            // single-item branch below sorts its samples the same way.
            return (from kvp in cpuGroupedByItemId
                    let result = AnalyzePackagePowerByItemId(kvp.Key,
                        kvp.Value.OrderBy(x => x.Timestamp).ToList())
                    select new AnalysisDatatypeItem<PackagePowerAnalysis>(result, kvp.Key,
                        DateTimeOffset.UtcNow))
                .ToList();
        }
        else if (cpuGroupedByItemId.ContainsKey(itemId))
        {
            // The samples are sorted by time because the EWMA depends on the order of its inputs.
            var result = AnalyzePackagePowerByItemId(itemId,
                cpuGroupedByItemId[itemId].OrderBy(x => x.Timestamp).ToList());
            return new List<AnalysisDatatypeItem<PackagePowerAnalysis>>
            {
                new(result, itemId, DateTimeOffset.UtcNow)
            };
        }
        // Reached when itemId is neither all nor present in the windowed power data.
        throw new DtpException($"Invalid item id {itemId}, abort the analysis.");
    }

    private record IntervalDataBound<T>(T LowerBound, T UpperBound);

    /// <summary>
    /// Returns how far frac is below total, as a whole percentage from 0 to 100.
    /// </summary>
    internal static int CalculateThrottlePercentage(uint frac, uint total)
    {
        // A clock at or above the maximum counts as no throttling. A total of 0 also returns here,
        // so the division below never divides by zero.
        if (frac >= total)
        {
            return 0;
        }

        // The float division is truncated by the int cast. For example, frac 2400 and total 3000
        // give 100 × 600 / 3000 = 20.
        return (int)(100u * (total - frac) / (float)total);
    }

    #endregion

    #region Dependencies

    /// <summary>
    /// Carries the power sample collection that RunPackagePowerAnalysis receives and checks for
    /// emptiness.
    /// </summary>
    [AnalysisDependencies()]
    private record PackagePowerAnalyzerDependencies(IEnumerable<CollectionSample<CpuDynamicPowerData>>
        CpuDynamicPowerData);

    #endregion
}
