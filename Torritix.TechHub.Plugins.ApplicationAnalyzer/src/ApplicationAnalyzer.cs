/*
 * Turns process, foreground, crash and hang collection samples into one ApplicationAnalysis per
 * application for an analysis window. RunApplicationAnalysis wraps each input record in an ISample
 * subclass and drops samples lacking name, version or image path. It groups the rest by a hash of
 * image path, version and service name into IntermediateApplicationData accumulators. Each
 * sample's AnalyzeSample folds its values into its accumulator. GenerateResult then derives CPU
 * percentage, memory averages, I/O sums, merged running time and per-accelerator utilization
 * statistics, labelled from the static AcceleratorsInfo map filled during the run.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(id: Id, name: Name, description: Description)]
public class ApplicationAnalyzer : BaseAnalyzerPlugin
{
    private const string Id = "{149363bd-e395-475e-86a0-1759bb9056bc}";
    private const string Name = "Application Analyzer Plugin";
    private const string LogId = "AppAnlzr";
    private const string Description = "Analyze the data related to applications";

    /// <summary>
    /// Only the log id reaches the base class; the agent argument is not kept.
    /// </summary>
    public ApplicationAnalyzer(IAgent agent)
        : base(logId: LogId)
    {
    }

    /// <summary>
    /// Per-application accumulator: one instance per sample key, filled by every valid sample with
    /// that key, then read once through GenerateResult.
    /// </summary>
    private class IntermediateApplicationData
    {
        /// <summary>
        /// Keeps a sum and a count of reported values only, so nulls do not drag the average down:
        /// Add(10), Add(null), Add(20) gives Average 15 and Sum 30.
        /// </summary>
        public class Number
        {
            private ulong sum = 0;
            private ulong count = 0;

            public void Add(ulong? value)
            {
                if (value.HasValue)
                {
                    sum += value.Value;
                    count += 1;
                }
            }

            /// <summary>
            /// Integer division truncates, so values 10 and 11 average to 10; with no reported
            /// values both properties are null.
            /// </summary>
            public ulong? Average => count != 0 ? sum / count : null;

            public ulong? Sum => count != 0 ? sum : null;
        }

        /// <summary>
        /// Counters start at zero so the += in the crash, freeze and foreground samples yields a
        /// value; the remaining fields are filled by GenerateResult.
        /// </summary>
        public ApplicationAnalysis Result = new ApplicationAnalysis
        {
            CrashCount = 0,
            FreezeCount = 0,
            ForegroundTimeInSeconds = 0,
        };

        public Number MemoryPagedInBytes = new Number();
        public Number MemoryNonPagedInBytes = new Number();
        public Number MemoryWorkingSetInBytes = new Number();
        /// <summary>
        /// Both totals grow together, and only for samples that report processor time, so their
        /// ratio compares matching periods.
        /// </summary>
        public float TotalCpuTime = 0;
        public float TotalSampleTime = 0;
        public Number DiskIO = new Number();
        public Number NetworkingIO = new Number();

        /// <summary>
        /// Per process id, the snapshot times with the process's elapsed seconds at each, used to
        /// rebuild when the process was running.
        /// </summary>
        public Dictionary<uint, List<(DateTimeOffset, float)>> Processes = new();
        /// <summary>
        /// Keyed by (pid, device instance id, engine id), each entry holds (snapshot time, physical
        /// id, engine elapsed seconds, sampling interval).
        /// </summary>
        public Dictionary<(uint, string, uint), List<(DateTimeOffset, uint, float, float)>> Accelerators = new();

        public ApplicationAnalysis GenerateResult()
        {
            // The ratio is capped at 1: 30 s of CPU over 20 s of sampling gives 100, 5 over 20
            // gives 25; with no sampling time the value is null.
            Result.CpuUtilizationPercentage = TotalSampleTime > 0
                ? (float)(Math.Min(1, TotalCpuTime / TotalSampleTime) * 100)
                : null;
            Result.AveragePagedMemoryInBytes = MemoryPagedInBytes.Average;
            Result.AverageNonPagedMemoryInBytes = MemoryNonPagedInBytes.Average;
            Result.AverageWorkingSetMemoryInBytes = MemoryWorkingSetInBytes.Average;
            // I/O sums fall back to 0 rather than null when nothing was reported.
            Result.DiskIOBytes = DiskIO.Sum ?? 0;
            Result.NetworkIOBytes = NetworkingIO.Sum ?? 0;

            List<(DateTimeOffset start, DateTimeOffset end)> intervals = new();
            foreach (var (pid, data) in Processes)
            {
                // A lone snapshot yields one interval reaching back by the elapsed time: a
                // snapshot at 10:00:00 with 90 s elapsed covers 09:58:30 to 10:00:00.
                if (data.Count == 1)
                {
                    var first = data.First();
                    intervals.Add((first.Item1.AddSeconds(-first.Item2), first.Item1));
                }
                else
                {
                    // Sorting in place puts consecutive snapshots next to each other so each pair
                    // spans one gap.
                    data.Sort((a, b) => DateTimeOffset.Compare(a.Item1, b.Item1));
                    (DateTimeOffset, float)? previous = null;
                    foreach (var each in data)
                    {
                        var (now, elapsedTime) = each;

                        if (previous != null)
                        {
                            var timeElapsedInSeconds = (now - previous.Value.Item1).TotalSeconds;
                            var probTimeElapsedInLaunchingPhase = elapsedTime - previous.Value.Item2;
                            // If elapsed time grew by at least 60 s less than the wall-clock gap,
                            // only its ends are counted as running: snapshots 600 s apart with
                            // elapsed 100 then 300 give a 200 s increase, so 100 s after the first
                            // and 100 s before the second are added. A negative increase, or one
                            // close to the gap, counts the whole gap.
                            if (probTimeElapsedInLaunchingPhase >= 0 &&
                                probTimeElapsedInLaunchingPhase <= timeElapsedInSeconds - 60)
                            {
                                // Launch duration is that smaller data only distributed in the first half of the time elapsed between two snapshots
                                var durationSeconds = TimeSpan.FromSeconds(probTimeElapsedInLaunchingPhase / 2);
                                intervals.Add((previous.Value.Item1, previous.Value.Item1 + durationSeconds));
                                intervals.Add((now - durationSeconds, now));
                            }
                            else
                            {
                                intervals.Add((previous.Value.Item1, now));
                            }
                        }

                        previous = (now, elapsedTime);
                    }
                }
            }
            // Sorting by start lets the loop below merge overlaps in one pass.
            intervals.Sort((a, b) => DateTimeOffset.Compare(a.start, b.start));
            var count = 0;
            var runtime = 0.0;
            // Sums the length of the union of all intervals, so overlapping processes are not
            // counted twice: [0,10], [5,20], [30,40] merge to [0,20] and [30,40], giving 30 s.
            // Touching intervals merge too.
            while (count < intervals.Count)
            {
                // Get the first interval as the start
                var (start, end) = intervals[count];
                count += 1;
                for (; count < intervals.Count; count++)
                {
                    var next = intervals[count];
                    if (next.start >= start && next.start <= end)
                    {
                        if (next.end > end)
                            end = next.end;
                    }
                    else
                    {
                        // Count is left on the first interval that does not overlap, which starts
                        // the next merged block.
                        break;
                    }
                }

                runtime += (end - start).TotalSeconds;
            }

            Result.AIResourceStatistics.AddRange(GenerateAIResult());
            // Running time is the larger of foreground time and merged runtime: 500 s in focus
            // against 300 s of runtime reports 500.
            Result.RunningTimeInSeconds = Result.ForegroundTimeInSeconds.HasValue && Result.ForegroundTimeInSeconds > runtime
                ? Result.ForegroundTimeInSeconds
                : (float)runtime;

            return Result;
        }

        /// <summary>
        /// Turns each accelerator time series into per-snapshot percentages, merges them per device
        /// and physical slot, then summarizes each merged series.
        /// </summary>
        public List<AIResourceStatistics> GenerateAIResult()
        {
            // Rounds up and caps at 100: 0.5 s busy over a 2 s interval gives 25, 2.01 over 2
            // gives 100, and a zero interval gives 0.
            int GetPercentage(float elapsedTime, float interval) => interval != 0
                ? (int)Math.Ceiling(Math.Min(elapsedTime / interval, 1) * 100)
                : 0;

            List<AIResourceStatistics> result = new();
            // Timestamp to summed percentage per (device instance id, physical id), adding up
            // contributions from different processes.
            Dictionary<(string devInstId, uint physicalId), Dictionary<DateTimeOffset, float>> accelerators = new();
            foreach (var (key, originalDatas) in Accelerators)
            {
                // Here physicalId takes the key's third member, which ProcessInfoSample fills with
                // the engine's EngineId, while engineId below takes each entry's PhysicalId.
                var (pid, devId, physicalId) = key;
                // OrderBy is stable, so entries sharing a timestamp keep their insertion order.
                var engines = originalDatas.ToList().OrderBy(x => x.Item1).ToList();
                Dictionary<DateTimeOffset, float> records = new();
                DateTimeOffset time = default;
                float totalUsage = 0, interval = 0;

                // Per engineId value, the last cumulative elapsed time and how often it was seen;
                // usage is the increase between consecutive readings.
                Dictionary<uint, (float previous, int seenTimes)> engineQueries = new();
                foreach (var (now, engineId, queryEngineTime, queryInterval) in engines)
                {
                    // Get previous value & calculate running time
                    if (!engineQueries.TryGetValue(engineId, out var pre))
                        pre = engineQueries[engineId] = new();
                    // Flushes the previous timestamp's usage once this engineId has two earlier
                    // readings and time moved on; otherwise usage keeps accumulating into the next
                    // timestamp. Trace with interval 5 and readings 10, 14, 20 at t1, t2, t3: t2
                    // adds 4, t3 records t2 as 80 then adds 6, and the final step records t3 as
                    // 100.
                    if (pre.seenTimes > 1 && time != now && totalUsage >= 0 && interval > 0)
                    {
                        // TryAdd keeps the first percentage recorded for a timestamp.
                        records.TryAdd(time, GetPercentage(totalUsage, interval));
                        totalUsage = 0;
                    }
                    time = now;
                    interval = queryInterval;

                    if (pre.seenTimes != 0)
                    {
                        var timeIncrement = queryEngineTime - pre.previous;
                        // A falling reading adds 0 instead of a negative amount.
                        totalUsage += Math.Max(timeIncrement, 0);
                    }

                    pre.previous = queryEngineTime;
                    ++pre.seenTimes;
                    engineQueries[engineId] = pre;
                }
                // Every list holds at least one entry, so Max always has values; a single reading
                // per engineId gives no increase and no record.
                if (engineQueries.Max(x => x.Value.seenTimes) > 1)
                    // Calculate the last snapshot
                    records.TryAdd(time, GetPercentage(totalUsage, interval));

                // Accumulate across the same physical device and same deviceInstanceId
                if (records.Count != 0 && records.Sum(x => x.Value) != 0)
                {
                    var existed = accelerators.TryGetValue((devId, physicalId), out var prev)
                        ? prev
                        : new();
                    // Merge new data with existed data
                    foreach (var (timestamp, perc) in records)
                    {
                        // Percentages from several processes at the same timestamp add up but stop
                        // at 100: 70 and 50 give 100.
                        existed[timestamp] = existed.ContainsKey(timestamp)
                            ? Math.Min(existed[timestamp] + perc, 100)
                            : perc;
                    }
                    accelerators[(devId, physicalId)] = existed;
                }
            }

            // The second key member is discarded, so two physical slots of one device produce two
            // entries with the same DeviceInstanceId.
            foreach (var ((devId, _), timedDatas) in accelerators)
            {
                // Count is the number of distinct timestamps, so each band below is its share of
                // snapshots: 3 zero readings out of 10 give 30.
                var stat = NumericalMeasureHelper.ComputeStatistics(timedDatas.Select(x => x.Value), true, true, true, computeDistribution: true);
                var count = timedDatas.Count;
                result.Add(new AIResourceStatistics
                {
                    DeviceInstanceId = devId,
                    AcceleratorType = AcceleratorsInfo.TryGetValue(devId, out var type) ? type : AcceleratorType.Unknown,
                    AvgUtilizationPercentage = stat.Average != null ? (float?) stat.Average : null,
                    MaxUtilizationPercentage = stat.Max,
                    Usage0InPercentage = NumericalMeasureHelper.CountAt(stat.Distribution, at: 0) * 100f / count,
                    Usage1To20InPercentage = NumericalMeasureHelper.SumInRange(stat.Distribution, 1, 20) * 100f / count,
                    Usage21To40InPercentage = NumericalMeasureHelper.SumInRange(stat.Distribution, 21, 40) * 100f / count,
                    Usage41To60InPercentage = NumericalMeasureHelper.SumInRange(stat.Distribution, 41, 60) * 100f / count,
                    Usage61To80InPercentage = NumericalMeasureHelper.SumInRange(stat.Distribution, 61, 80) * 100f / count,
                    Usage81To100InPercentage = NumericalMeasureHelper.SumInRange(stat.Distribution, 81, 100) * 100f / count,
                });
            }
            return result;
        }
    }

    [AnalysisMethod]
    private List<AnalysisDatatypeItem<ApplicationAnalysis>> RunApplicationAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, AppAnalysisDependencies dependencies, CancellationToken ct)
    {
        // AcceleratorInfo is not part of this check.
        if (dependencies == null ||
            dependencies.ForegroundInfo == null ||
            dependencies.CrashEvents == null ||
            dependencies.FrozeEvents == null)
            throw new ArgumentNullException(nameof(dependencies));

        // Without process snapshots the analysis stops; the other inputs may be empty.
        if (dependencies.ProcessInfoSets?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException($"Not enough {nameof(ProcessInformationSet)}");
        }

        // One sample per process entry, each carrying its set's timestamp and fromTime for
        // clamping.
        List<ISample> list = dependencies.ProcessInfoSets!
            .SelectMany(cs => cs.Data.ProcessInfoSet
                .Select(pi => new ProcessInfoSample(pi, cs.Timestamp, fromTime)))
            .ToList<ISample>();
        // Each foreground duration is clamped to the time from fromTime to its collection.
        list.AddRange(dependencies.ForegroundInfo.Select(s => new ForegroundInfoSample(s.Data, s.Timestamp - fromTime)));
        list.AddRange(dependencies.CrashEvents.Select(s => new CrashSample(s.Data)));
        list.AddRange(dependencies.FrozeEvents.Select(s => new FreezeSample(s.Data)));
        // TryAdd keeps the first type seen for a device id; the map is static, so entries persist
        // across calls.
        dependencies.AcceleratorInfo.ForEach(s => AcceleratorsInfo.TryAdd(s.Data.DeviceInstanceId, s.Data.AcceleratorType));

        Dictionary<string, IntermediateApplicationData> result = new();
        // Invalid samples are dropped before grouping; process samples come first in the list, so
        // their identity fields fill the result before foreground, crash and freeze samples.
        foreach (var (key, sample) in list.Where(s => s.IsValid).Select(s => (s.Key, s)))
        {
            if (!result.TryGetValue(key, out var app))
                app = result[key] = new IntermediateApplicationData();
            sample.Analyze(app);
        }
        // A single timestamp is shared by all returned items.
        var now = DateTimeOffset.UtcNow;
        // Every key is accumulated, but GenerateResult runs only for items kept by the filter.
        return result
            .Select(pair => (new ItemId($"Application_{pair.Key}"), pair.Value))
            .Where(x => itemId.IsAll || itemId == x.Item1)
            .Select(x => new AnalysisDatatypeItem<ApplicationAnalysis>(x.Item2.GenerateResult(), x.Item1, now))
            .ToList();
    }

    /// <summary>
    /// Base for the four input kinds: supplies identity fields, validity, the grouping key and the
    /// step that folds a sample into its accumulator.
    /// </summary>
    private abstract class ISample
    {
        protected abstract string Name { get; }
        protected abstract string Version { get; }
        protected abstract string ImagePath { get; }
        protected abstract string ServiceName { get; }

        /// <summary>
        /// A single MD5 instance is shared by all samples.
        /// </summary>
        private static MD5 _md5Cipher = MD5.Create();

        /// <summary>
        /// ServiceName is not required for validity.
        /// </summary>
        public virtual bool IsValid => !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(Version) && !string.IsNullOrWhiteSpace(ImagePath);

        /// <summary>
        /// Name plays no part in the key; a null service name interpolates as empty, so foreground,
        /// crash and freeze samples join process samples with no service name.
        /// </summary>
        public string Key => Convert.ToHexString(_md5Cipher.ComputeHash(Encoding.UTF8.GetBytes($"{ImagePath}@{Version}@{ServiceName}")));

        protected abstract void AnalyzeSample(IntermediateApplicationData result);

        /// <summary>
        /// Identity fields are set only while still empty, so the first valid sample for a key
        /// supplies them.
        /// </summary>
        public void Analyze(IntermediateApplicationData app)
        {
            if (string.IsNullOrEmpty(app.Result.Name)) app.Result.Name = Name;
            if (string.IsNullOrEmpty(app.Result.Version)) app.Result.Version = Version;
            if (string.IsNullOrEmpty(app.Result.ImagePath)) app.Result.ImagePath = ImagePath;
            if (string.IsNullOrEmpty(app.Result.ServiceName)) app.Result.ServiceName = ServiceName;
            AnalyzeSample(app);
        }
    }

    private class ProcessInfoSample : ISample
    {
        private ProcessInformation _sample;
        private DateTimeOffset _timestamp;
        private DateTimeOffset _analysisFromTime;

        protected override string Name => _sample.ProductName;
        protected override string Version => _sample.ProductVersion;
        protected override string ImagePath => _sample.ModulePath;
        protected override string ServiceName => _sample.ServiceName;

        /// <summary>
        /// Clamping to the time since fromTime keeps running time inside the window: a snapshot 120
        /// s into the window with 900 s elapsed counts 120. This changes the wrapped
        /// ProcessInformation.
        /// </summary>
        protected override void AnalyzeSample(IntermediateApplicationData app)
        {
            var duration = (float)Math.Max(0, (_timestamp - _analysisFromTime).TotalSeconds);
            if (_sample.ElapsedTimeInSeconds != null)
                _sample.ElapsedTimeInSeconds = Math.Min(_sample.ElapsedTimeInSeconds.Value, duration);
            if (_sample.SamplingIntervalInSeconds != null)
                _sample.SamplingIntervalInSeconds = Math.Min(_sample.SamplingIntervalInSeconds.Value, duration);

            app.MemoryPagedInBytes.Add(_sample.PagedPoolBytes);
            app.MemoryNonPagedInBytes.Add(_sample.PoolNonpagedBytes);
            app.MemoryWorkingSetInBytes.Add(_sample.WorkingSetPrivateInBytes);
            // Null counters count as 0, so every process sample adds to the network count and its
            // Sum is never null after one.
            app.NetworkingIO.Add((_sample.NetworkReceivedTotalInBytes ?? 0) + (_sample.NetworkSentTotalInBytes ?? 0));
            if (_sample.ProcessorTimeInSeconds != null)
            {
                app.TotalCpuTime += _sample.ProcessorTimeInSeconds >= 0
                    ? _sample.ProcessorTimeInSeconds.Value
                    : 0;
                // A null or negative interval adds 0 here.
                app.TotalSampleTime += _sample.SamplingIntervalInSeconds >= 0
                    ? _sample.SamplingIntervalInSeconds.Value
                    : 0;
            }
            // Rate times interval gives bytes; if either is null the product is null and Add skips
            // it.
            app.DiskIO.Add((ulong?)(_sample.DataBytesPerSec * _sample.SamplingIntervalInSeconds));

            if (_sample.ProcessId != null && _sample.ElapsedTimeInSeconds != null)
            {
                // Trace the elapsed time till the snapshot time for AI utilization calculation
                var pid = _sample.ProcessId.Value;
                if (!app.Processes.TryGetValue(pid, out var processData))
                    processData = app.Processes[pid] = new();
                processData.Add((_timestamp, _sample.ElapsedTimeInSeconds.Value));

                // Trace the GPU engine usage time on different process, engine and physicalId AI utilization calculation
                foreach (var gpuEngine in _sample.GpuEngineInformationSet ?? new RepeatedField<GpuEngineInformation>())
                {
                    // Engines without a device id, engine id, physical id, elapsed time or sampling
                    // interval cannot be placed in a time series and are ignored.
                    if (string.IsNullOrEmpty(gpuEngine.DeviceInstanceId) || gpuEngine.EngineId == null || gpuEngine.PhysicalId == null || gpuEngine.ElapsedTimeInSeconds == null || _sample.SamplingIntervalInSeconds == null)
                        continue;
                    var key = (pid, gpuEngine.DeviceInstanceId, gpuEngine.EngineId.Value);
                    if (!app.Accelerators.TryGetValue(key, out var interval))
                        interval = app.Accelerators[key] = new();
                    // Elapsed seconds are the engine's cumulative time, turned into per-snapshot
                    // usage by GenerateAIResult.
                    interval.Add((_timestamp, gpuEngine.PhysicalId.Value, gpuEngine.ElapsedTimeInSeconds!.Value, _sample.SamplingIntervalInSeconds.Value));
                }
            }
        }

        public ProcessInfoSample(ProcessInformation sample, DateTimeOffset timestamp, DateTimeOffset analysisFromTime)
        {
            _sample = sample;
            _timestamp = timestamp;
            _analysisFromTime = analysisFromTime;
        }
    }

    private class ForegroundInfoSample : ISample
    {
        private ForegroundApplicationInfo _sample;

        protected override string Name => _sample.ProductName;
        protected override string Version => _sample.ProductVersion;
        protected override string ImagePath => _sample.FullExeName;
        protected override string ServiceName => string.Empty;

        protected override void AnalyzeSample(IntermediateApplicationData app)
        {
            // Only positive durations are added; a negative clamp result from a collection before
            // fromTime is ignored.
            if (_sample.TotalOnFocusDurationInSeconds is > 0)
            {
                app.Result.ForegroundTimeInSeconds += _sample.TotalOnFocusDurationInSeconds;
            }
        }

        public ForegroundInfoSample(ForegroundApplicationInfo sample, TimeSpan analysisToCollectionDuration)
        {
            _sample = sample;
            // Clamps focus time to the seconds between fromTime and collection: 900 s of focus
            // collected 300 s into the window counts 300.
            if (_sample.TotalOnFocusDurationInSeconds.HasValue)
                _sample.TotalOnFocusDurationInSeconds = Math.Min(_sample.TotalOnFocusDurationInSeconds.Value, (float)analysisToCollectionDuration.TotalSeconds);
        }
    }

    private class CrashSample : ISample
    {
        private ApplicationCrashEvent _sample;

        protected override string Name => _sample.FaultingProcessProductName;
        /// <summary>
        /// AppVersion is preferred, with the faulting product version as fallback.
        /// </summary>
        protected override string Version => _sample.AppVersion ?? _sample.FaultingProcessProductVersion;
        protected override string ImagePath => _sample.FaultingProcessName;
        protected override string ServiceName => string.Empty;

        protected override void AnalyzeSample(IntermediateApplicationData app)
        {
            // Occurrence lets one event record stand for several crashes.
            app.Result.CrashCount += _sample.Occurrence;
        }

        public CrashSample(ApplicationCrashEvent sample)
        {
            _sample = sample;
        }
    }

    private class FreezeSample : ISample
    {
        private ApplicationHangEvent _sample;

        protected override string Name => _sample.FaultingProcessProductName;
        protected override string Version => _sample.AppVersion ?? _sample.FaultingProcessProductVersion;
        protected override string ImagePath => _sample.ApplicationPath;
        protected override string ServiceName => string.Empty;

        protected override void AnalyzeSample(IntermediateApplicationData app)
        {
            app.Result.FreezeCount += _sample.Occurrence;
        }

        public FreezeSample(ApplicationHangEvent sample)
        {
            _sample = sample;
        }
    }

    [AnalysisDependencies]
    private record AppAnalysisDependencies(
        IEnumerable<CollectionSample<ProcessInformationSet>> ProcessInfoSets,
        IEnumerable<CollectionSample<ForegroundApplicationInfo>> ForegroundInfo,
        IEnumerable<CollectionSample<ApplicationCrashEvent>> CrashEvents,
        IEnumerable<CollectionSample<ApplicationHangEvent>> FrozeEvents,
        IEnumerable<CollectionSample<AIAcceleratorStaticInfo>> AcceleratorInfo
    );

    /// <summary>
    /// Static, so it is shared by every plugin instance and analysis run.
    /// </summary>
    private static readonly Dictionary<string, AcceleratorType> AcceleratorsInfo = new Dictionary<string, AcceleratorType>();
}
