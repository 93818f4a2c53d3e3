/*
 * Turns per-process GPU engine samples into utilization statistics for each AI accelerator device
 * and engine. RunAIAcceleratorAnalysis checks its dependencies, then passes each qualifying
 * process sample to AnalyzeSample, which appends it to a series keyed by process, device and
 * engine. It also records each device's accelerator type from the static info. GenerateAllResult
 * then reads both dictionaries: it turns each series' running elapsed times into per-timestamp
 * percentages, merges processes that share a device and engine, and computes the average, the
 * maximum and a banded distribution. The dictionaries must be filled before GenerateAllResult
 * runs, so the order of steps in RunAIAcceleratorAnalysis matters.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Google.Protobuf.Collections;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Plugin that analyze AI accelerator utilization
    /// </summary>
    [DtpPlugin("{2c872d12-99b2-4cca-bbb7-567d98397ebb}", "AI Accelerator Analyzer Plugin", "Analyze the data related to AI accelerator")]
    public class AIAcceleratorAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{2c872d12-99b2-4cca-bbb7-567d98397ebb}";
        private const string Name = "AI Accelerator Analyzer Plugin";
        private const string LogId = "AI_AccelAnlzer";
        private const string Description = "Analyze the data related to AI accelerator";

        /// <summary>
        /// Maps a device instance id to its accelerator type; TryAdd keeps the first type seen for
        /// a device.
        /// </summary>
        private readonly Dictionary<string, AcceleratorType> AcceleratorsInfo = [];
        /// <summary>
        /// One sample list per process, device and engine. Each entry holds the collection
        /// timestamp, the physical id, the engine elapsed seconds treated as a running total, and
        /// the process sampling interval in seconds. Entries are appended in arrival order and are
        /// sorted only in GenerateAllResult.
        /// </summary>
        private readonly Dictionary<(uint processId, string deviceInstanceId, uint engineId), List<(DateTimeOffset timestamp, uint physicalId, float elapsedTime, float interval)>> Accelerators = [];

        /// <summary>
        /// Initialize an instance of <see cref="AIAcceleratorAnalyzer"/>
        /// </summary>
        public AIAcceleratorAnalyzer(IAgent p) : base(LogId)
        {
        }

        /// <summary>
        /// Builds one AIAcceleratorAnalysis for each device and engine pair that has any non-zero
        /// utilization, so a device with several such engines yields several entries with the same
        /// DeviceInstanceId.
        /// </summary>
        private List<AIAcceleratorAnalysis> GenerateAllResult()
        {
            int GetPercentage(float elapsedTime, float interval)
            {
                // A zero interval gives 0. Otherwise the ratio is capped at 100 and rounded up, so
                // 0.251 s busy in a 1 s interval gives 25.1, which becomes 26.
                return interval == 0 ? 0 : (int)Math.Ceiling(Math.Min((elapsedTime * 100 / interval), 100));
            }

            List<AIAcceleratorAnalysis> result = [];

            // Combine all accelerator utlization data from all processes having same device instance id and engine id.
            Dictionary<(string deviceInstanceId, uint engineId), Dictionary<DateTimeOffset, float>> combinedAccelerators = [];
            foreach ((var (_, deviceInstanceId, engineId), var values) in Accelerators)
            {
                // Sorting puts the samples in time order, so a change of timestamp marks the end
                // of one sampling point; samples of several physical ids can share a timestamp.
                List<(DateTimeOffset timestamp, uint physicalId, float elapsedTime, float interval)> ordered = [.. values.OrderBy(x => x.timestamp)];
                Dictionary<DateTimeOffset, float> acceleratorUtilizations = [];
                // These hold the timestamp being accumulated, the busy seconds summed over its
                // physical ids and its interval; they are flushed into acceleratorUtilizations
                // when a later timestamp begins.
                DateTimeOffset previousTimestamp = default;
                float previousElapsedTime = 0;
                float previousInterval = 0;
                // For each physical id, this keeps the last running total seen and how many
                // samples it has had; the first sample of an id only sets the baseline.
                Dictionary<uint /*physicalId*/, (float previousElapsedTime, int count)> previousElapsedTimeMap = [];

                foreach ((var timestamp, var physicalId, var elapsedTime, var interval) in ordered)
                {
                    if (!previousElapsedTimeMap.TryGetValue(physicalId, out var physicalIdState))
                    {
                        physicalIdState = previousElapsedTimeMap[physicalId] = (0, 0);
                    }

                    // Flushes the previous timestamp when a new one starts, but only once the
                    // current physical id has had at least two earlier samples. Example with one
                    // id and interval 1: totals 10, 10.5 and 11.5 at t1, t2 and t3 give no delta
                    // at t1. They give 0.5 at t2, emitted as 50 when t3 arrives, and 1.0 at t3,
                    // emitted after the loop as 100.
                    if (physicalIdState.count > 1 && previousTimestamp != timestamp && previousElapsedTime >= 0 && previousInterval > 0)
                    {
                        // A sum above the interval drops that timestamp instead of being capped,
                        // but the accumulator is still reset below.
                        if (previousElapsedTime <= previousInterval)
                        {
                            var _ = acceleratorUtilizations.TryAdd(previousTimestamp, GetPercentage(previousElapsedTime, previousInterval));
                        }
                        previousElapsedTime = 0;
                    }

                    previousTimestamp = timestamp;
                    previousInterval = interval;

                    if (physicalIdState.count != 0)
                    {
                        var delta = elapsedTime - physicalIdState.previousElapsedTime;
                        // A running total that went down counts as 0 busy seconds rather than a
                        // negative amount.
                        previousElapsedTime += Math.Max(delta, 0);
                    }

                    physicalIdState.previousElapsedTime = elapsedTime;
                    physicalIdState.count++;

                    previousElapsedTimeMap[physicalId] = physicalIdState;
                }

                // Flushes the last timestamp, which the loop never reaches. This has no
                // positive-interval check, but GetPercentage returns 0 for a zero interval.
                if (previousElapsedTimeMap.Max(x => x.Value.count) > 1 && previousElapsedTime <= previousInterval)
                {
                    var _ = acceleratorUtilizations.TryAdd(previousTimestamp, GetPercentage(previousElapsedTime, previousInterval));
                }

                if (acceleratorUtilizations.Count != 0)
                {
                    // Values here are never negative, so a sum of 0 means the series is idle at
                    // every point; such series add nothing to the combined data.
                    if (acceleratorUtilizations.Sum(x => x.Value) != 0)
                    {
                        Dictionary<DateTimeOffset, float> acceleratorCombinedUtilizations = combinedAccelerators.TryGetValue((deviceInstanceId, engineId), out var existingUtilizations) ? existingUtilizations : [];
                        foreach (var entry in acceleratorUtilizations)
                        {
                            // Processes that share a device and engine are added per timestamp and
                            // capped at 100, so 60 and 70 at one timestamp give 100.
                            acceleratorCombinedUtilizations[entry.Key] = acceleratorCombinedUtilizations.ContainsKey(entry.Key) ? Math.Min(acceleratorCombinedUtilizations[entry.Key] + entry.Value, 100) : entry.Value;
                        }

                        combinedAccelerators[(deviceInstanceId, engineId)] = acceleratorCombinedUtilizations;
                    }
                }

            }

            // Finally
            foreach ((var (deviceInstanceId, _), var values) in combinedAccelerators)
            {
                // Each value is a whole number from 0 to 100, being a rounded-up percentage or a
                // capped sum of them. The zero count plus the bands 1–10 through 91–100 therefore
                // cover every value, and dividing by total gives each band's share of timestamps.
                var stats = NumericalMeasureHelper.ComputeStatistics(values.Select(x => x.Value), computeMax: true, computeAverage: true, computeStandardDeviation: true, computeDistribution: true);
                int total = values.Count;
                // A device missing from the static info gets accelerator type 0.
                result.Add(new AIAcceleratorAnalysis()
                {
                    DeviceInstanceId = deviceInstanceId,
                    AcceleratorType = (AcceleratorType)(AcceleratorsInfo.TryGetValue(deviceInstanceId, out var type) ? (int)type : 0),
                    AvgUtilizationPercentage = (float?)stats.Average,
                    MaxUtilizationPercentage = stats.Max,
                    Utilization0InPercentage = NumericalMeasureHelper.CountAt(stats.Distribution, 0f) * 100f / total,
                    Utilization1To10InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 1, 10, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization11To20InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 11, 20, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization21To30InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 21, 30, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization31To40InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 31, 40, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization41To50InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 41, 50, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization51To60InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 51, 60, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization61To70InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 61, 70, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization71To80InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 71, 80, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization81To90InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 81, 90, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                    Utilization91To100InPercentage = NumericalMeasureHelper.SumInRange(stats.Distribution, 91, 100, lowerBoundInclusive: true, upperBoundInclusive: true) * 100f / total,
                });
            }

            return result;
        }

        /// <summary>
        /// Appends one sample per GPU engine of the process to that process, device and engine's
        /// series, stamped with the collection sample's timestamp.
        /// </summary>
        private void AnalyzeSample(ProcessInformation processInformation, DateTimeOffset timestamp)
        {
            if (!processInformation.ProcessId.HasValue || !processInformation.ElapsedTimeInSeconds.HasValue)
            {
                return;
            }

            // A missing engine set is treated as empty.
            foreach (var gpuEngine in processInformation.GpuEngineInformationSet ?? new RepeatedField<GpuEngineInformation>())
            {
                // Samples without a device, engine id, physical id, elapsed time or sampling interval
                // cannot be placed in a series or turned into a percentage, so they are skipped.
                if (string.IsNullOrEmpty(gpuEngine.DeviceInstanceId) || !gpuEngine.EngineId.HasValue || !gpuEngine.PhysicalId.HasValue || !gpuEngine.ElapsedTimeInSeconds.HasValue || !processInformation.SamplingIntervalInSeconds.HasValue)
                {
                    continue;
                }

                if (!Accelerators.TryGetValue((processInformation.ProcessId.Value, gpuEngine.DeviceInstanceId, gpuEngine.EngineId.Value), out var item))
                {
                    item = Accelerators[(processInformation.ProcessId.Value, gpuEngine.DeviceInstanceId, gpuEngine.EngineId.Value)] = [];
                }

                item.Add((timestamp, gpuEngine.PhysicalId.Value, gpuEngine.ElapsedTimeInSeconds.Value, processInformation.SamplingIntervalInSeconds.Value));
            }
        }

        /// <summary>
        /// Inputs for the analysis: process information samples and accelerator static info
        /// samples, both of which RunAIAcceleratorAnalysis requires to be non-empty.
        /// </summary>
        [AnalysisDependencies]
        private record AIAccAnalysisDependencies(IEnumerable<CollectionSample<ProcessInformationSet>> ProcessInfoSets, IEnumerable<CollectionSample<AIAcceleratorStaticInfo>> AcceleratorInfo);

        /// <summary>
        /// Fills the two dictionaries from the dependencies and then builds the results. It keeps
        /// those whose ItemId, formed as AIAccelerator_ plus the device instance id, matches
        /// itemId, or all results when all items are requested. Every returned item carries the
        /// same current UTC time.
        /// </summary>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<AIAcceleratorAnalysis>> RunAIAcceleratorAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, AIAccAnalysisDependencies dependencies, CancellationToken ct)
        {
            if (dependencies is null)
            {
                throw new ArgumentNullException(nameof(dependencies));
            }

            // Check for insufficient mandatory dependencies.
            if (dependencies.ProcessInfoSets?.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException("Not enough ProcessInformationSet");
            }

            // Check for insufficient mandatory dependencies.
            if (dependencies.AcceleratorInfo?.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException("Not enough AIAcceleratorStaticInfo");
            }

            // A process is analyzed only if it reports GPU engines and its collection sample has
            // an interval no longer than the process's own sampling interval. A null sampling
            // interval makes that comparison false and drops the process.
            dependencies.ProcessInfoSets.ForEach(cs => cs.Data.ProcessInfoSet.Where(p => p.ProcessId.HasValue && cs.Interval.HasValue && cs.Interval.Value.TotalSeconds <= p.SamplingIntervalInSeconds && p.GpuEngineInformationSet?.Any() == true).ForEach(p => AnalyzeSample(p, cs.Timestamp)));
            dependencies.AcceleratorInfo.ForEach(s => AcceleratorsInfo.TryAdd(s.Data.DeviceInstanceId, s.Data.AcceleratorType));

            DateTimeOffset now = DateTimeOffset.UtcNow;

            return GenerateAllResult()?
                .Select(pair => new
                {
                    AcceleratorId = new ItemId("AIAccelerator_" + pair.DeviceInstanceId),
                    Analysis = pair
                })
                .Where(x => itemId.IsAll || itemId == x.AcceleratorId)
                .Select(x => new AnalysisDatatypeItem<AIAcceleratorAnalysis>(x.Analysis, x.AcceleratorId, now))
                .ToList()
                ?? [];
        }
    }
}
