namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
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

    /// <summary>
    /// Represents a memory analyzer plugin that processes memory-related data.
    /// </summary>
    [DtpPlugin(
        Id,
        Name,
        Description)]
    public class MemoryAnalyzer : BaseAnalyzerPlugin
    {
        private const string MemoryAnalysisErrorMsg = "Error during memory analysis";
        private const string Id = "{d0a7b5f9-689f-4873-be51-1db910c3cc66}";
        private const string Name = "Memory Analyzer Plugin";

        private const string LogId = "MemAnlz";
        private const string Description = "Analyze the data related to Memory";

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryAnalyzer"/> class.
        /// </summary>
        /// <param name="agent">The agent associated with the plugin.</param>
        public MemoryAnalyzer(IAgent agent)
            : base(LogId)
        {
        }

        /// <summary>
        /// Analyzes memory-related data for a specific item within a given time range.
        /// </summary>
        /// <param name="itemId">The ID of the item to analyze.</param>
        /// <param name="fromTime">The start of the time range.</param>
        /// <param name="toTime">The end of the time range.</param>
        /// <param name="dependencies">Analyzer dependencies containing memory information.</param>
        /// <param name="ct">Cancellation token to stop the analysis process if needed.</param>
        /// <returns>
        /// A list of memory analysis data in <see cref="AnalysisDatatypeItem{MemoryAnalysis}"/> format.
        /// </returns>
        /// <exception cref="InsufficientAnalyticsDependenciesException">Thrown when there is not enough memory information.</exception>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<MemoryAnalysis>> RunMemoryAnalysis(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            MemoryAnalyzerDependencies? dependencies,
            CancellationToken ct)
        {
            // A null dependencies object and an empty dynamic sequence both fail here. This also
            // guarantees that dependencies is non-null for the rest of the method.
            if (dependencies?.MemoryDynamicInfo.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException("Not enough MemoryDynamicInfo");
            }

            var memoryMap = new Dictionary<ItemId, MemoryDataProcessor>();

            bool isAllItems = itemId.IsAll;
            // The last static sample is only checked here; each item is measured against the total
            // capacity of its own latest static sample. A value of 0 is only logged; free, available and paging
            // statistics are still produced.
            var totalSizeInBytes = dependencies?.MemoryStaticInfo?.LastOrDefault()?.Data.TotalCapacityInBytes ?? 0;
            if (totalSizeInBytes == 0)
            {
                this._log.Error("no TotalCapacityInBytes or static info is not found, unable to analyze UsageInPct.");
            }

            dependencies.MemoryDynamicInfo.Where(sample =>
            {
                // Item ids are matched by comparing their string forms without regard to case. A
                // sample is kept only if at least one of the three metrics is present. Both ends
                // of the time window are inclusive.
                return (isAllItems || string.Compare(sample.ItemId.ToString(), itemId.ToString(), ignoreCase: true) == 0)
                       && (sample.Data.PagesPerSecond != null || sample.Data.FreeMemoryInKiloBytes != null || sample.Data.AvailableMemoryInBytes != null)
                       && (sample.Timestamp >= fromTime)
                       && sample.Timestamp <= toTime;
            }).ForEach(sample =>
            {
                if (!memoryMap.TryGetValue(sample.ItemId, out var memoryProcessor))
                {
                    // One processor is created per item the first time that item appears, using
                    // the total capacity from that item's latest static sample.
                    memoryMap.Add(sample.ItemId, memoryProcessor = new (
                        dependencies.MemoryStaticInfo?.LastOrDefault(s => string.Compare(s.ItemId.ToString(), sample.ItemId.ToString(), ignoreCase: true) == 0)?.Data.TotalCapacityInBytes ?? 0));
                }

                memoryProcessor.Process(sample.Data);
            });

            // Items that have no samples in the window produce no entry. The returned timestamp is
            // the time of analysis, not the time of the samples.
            return memoryMap.Select(pair => new AnalysisDatatypeItem<MemoryAnalysis>(pair.Value.Value, pair.Key, DateTime.UtcNow)).ToList();
        }

        /// <summary>
        /// Represents the dependencies required for memory analysis in the <see cref="MemoryAnalyzer"/>.
        /// </summary>
        [AnalysisDependencies]
        private record MemoryAnalyzerDependencies(IEnumerable<CollectionSample<MemoryDynamicInfo>> MemoryDynamicInfo, IEnumerable<CollectionSample<MemoryStaticInfo>> MemoryStaticInfo);

        /// <summary>
        /// Represents a class responsible for processing memory data and generating analysis results.
        /// </summary>
        private class MemoryDataProcessor
        {
            private readonly MemoryAnalysis _result = new ();
            private List<float> _allPagesPerSecond = new ();
            private List<float> _allUsageInPct = new ();
            private List<long> _allFreeInMb = new ();
            private List<long> _allAvailableInMb = new ();
            private List<float> _allAvailablePercentageInPct = new ();
            private ulong _totalSizeInBytes;

            /// <summary>
            /// Initializes a new instance of the <see cref="MemoryDataProcessor"/> class with the total memory size.
            /// </summary>
            /// <param name="size">The total size of memory in bytes.</param>
            public MemoryDataProcessor(ulong size)
            {
                this._totalSizeInBytes = size;
            }

            /// <summary>
            /// Processes memory information and updates analysis data accordingly.
            /// </summary>
            /// <param name="mem">The memory dynamic information.</param>
            public void Process(MemoryDynamicInfo mem)
            {
                if (mem.FreeMemoryInKiloBytes != null)
                {
                    // Integer division floors to whole megabytes. Example: 262143 KB / 1024 = 255
                    // MB, which counts in the 0-256 bucket, not 256-512.
                    this._allFreeInMb.Add((long)mem.FreeMemoryInKiloBytes.Value / 1024);
                }

                if (mem.PagesPerSecond.HasValue)
                {
                    this._allPagesPerSecond.Add(mem.PagesPerSecond.Value);
                }

                if (mem.AvailableMemoryInBytes != null)
                {
                    // Bytes are divided twice by 1024 and floored. Example: 3221225471 bytes gives
                    // 3071 MB, which is still below the open-ended 3072 bucket.
                    this._allAvailableInMb.Add((long)mem.AvailableMemoryInBytes.Value / 1024 / 1024);
                    if (this._totalSizeInBytes > mem.AvailableMemoryInBytes.Value)
                    {
                        // Usage is recorded only when available is strictly below the total, so a
                        // zero total (static info missing) or an available value at or above the
                        // total adds no usage sample. Example: total 8 GiB and available 2 GiB
                        // gives (8 - 2) * 100 / 8 = 75%.
                        this._allUsageInPct.Add((float)(this._totalSizeInBytes - mem.AvailableMemoryInBytes.Value) * 100 / _totalSizeInBytes);
                    }

                    // The inner cast to long truncates toward zero, so 37.9% is stored as 37 and
                    // falls into the 30-40 bucket. With a zero total no percentage sample is
                    // added.
                    if (this._totalSizeInBytes > 0)
                    {
                        this._allAvailablePercentageInPct.Add(
                            (long)((float)mem.AvailableMemoryInBytes.Value * 100 / _totalSizeInBytes));
                    }
                }
            }

            /// <summary>
            /// Gets the computed memory analysis result.
            /// </summary>
            public MemoryAnalysis Value
            {
                // Each read rebuilds the buckets from all samples kept so far and writes them into
                // the same result instance. A section with no samples keeps its earlier value on
                // the result.
                get
                {
                    // Assign computed statistics to result
                    // Free memory distribution
                    if (this._allFreeInMb.Any())
                    {
                        int freeMemCount = this._allFreeInMb.Count;
                        this._result.Free = new MemoryInPct
                        {
                            Memory0To256MbInPct = this._allFreeInMb.CountInRangeLeft(long.MinValue, 256) * 100f / freeMemCount,
                            Memory256To512MbInPct = this._allFreeInMb.CountInRangeLeft(256, 512) * 100f / freeMemCount,
                            Memory512To768MbInPct = this._allFreeInMb.CountInRangeLeft(512, 768) * 100f / freeMemCount,
                            Memory768To1024MbInPct = this._allFreeInMb.CountInRangeLeft(768, 1024) * 100f / freeMemCount,
                            Memory1024To1280MbInPct = this._allFreeInMb.CountInRangeLeft(1024, 1280) * 100f / freeMemCount,
                            Memory1280To1536MbInPct = this._allFreeInMb.CountInRangeLeft(1280, 1536) * 100f / freeMemCount,
                            Memory1536To1792MbInPct = this._allFreeInMb.CountInRangeLeft(1536, 1792) * 100f / freeMemCount,
                            Memory1792To2048MbInPct = this._allFreeInMb.CountInRangeLeft(1792, 2048) * 100f / freeMemCount,
                            Memory2048To2304MbInPct = this._allFreeInMb.CountInRangeLeft(2048, 2304) * 100f / freeMemCount,
                            Memory2304To2560MbInPct = this._allFreeInMb.CountInRangeLeft(2304, 2560) * 100f / freeMemCount,
                            Memory2560To2816MbInPct = this._allFreeInMb.CountInRangeLeft(2560, 2816) * 100f / freeMemCount,
                            Memory2816To3072MbInPct = this._allFreeInMb.CountInRangeLeft(2816, 3072) * 100f / freeMemCount,
                            MemoryGT3072MbInPct = this._allFreeInMb.CountInRangeLeft(3072, long.MaxValue) * 100f / freeMemCount,
                        };
                    }

                    if (this._allAvailableInMb.Any())
                    {
                        int availableMemCount = this._allAvailableInMb.Count;
                        this._result.Available = new MemoryInPct
                        {
                            Memory0To256MbInPct = this._allAvailableInMb.CountInRangeLeft(long.MinValue, 256) * 100f / availableMemCount,
                            Memory256To512MbInPct = this._allAvailableInMb.CountInRangeLeft(256, 512) * 100f / availableMemCount,
                            Memory512To768MbInPct = this._allAvailableInMb.CountInRangeLeft(512, 768) * 100f / availableMemCount,
                            Memory768To1024MbInPct = this._allAvailableInMb.CountInRangeLeft(768, 1024) * 100f / availableMemCount,
                            Memory1024To1280MbInPct = this._allAvailableInMb.CountInRangeLeft(1024, 1280) * 100f / availableMemCount,
                            Memory1280To1536MbInPct = this._allAvailableInMb.CountInRangeLeft(1280, 1536) * 100f / availableMemCount,
                            Memory1536To1792MbInPct = this._allAvailableInMb.CountInRangeLeft(1536, 1792) * 100f / availableMemCount,
                            Memory1792To2048MbInPct = this._allAvailableInMb.CountInRangeLeft(1792, 2048) * 100f / availableMemCount,
                            Memory2048To2304MbInPct = this._allAvailableInMb.CountInRangeLeft(2048, 2304) * 100f / availableMemCount,
                            Memory2304To2560MbInPct = this._allAvailableInMb.CountInRangeLeft(2304, 2560) * 100f / availableMemCount,
                            Memory2560To2816MbInPct = this._allAvailableInMb.CountInRangeLeft(2560, 2816) * 100f / availableMemCount,
                            Memory2816To3072MbInPct = this._allAvailableInMb.CountInRangeLeft(2816, 3072) * 100f / availableMemCount,
                            MemoryGT3072MbInPct = this._allAvailableInMb.CountInRangeLeft(3072, long.MaxValue) * 100f / availableMemCount,
                        };
                    }

                    // Available percentage
                    if (this._allAvailablePercentageInPct.Any())
                    {
                        int availableMemPercentageCount = this._allAvailablePercentageInPct.Count;
                        this._result.AvailablePercentageInPct = new MemoryPercentageRange
                        {
                            From0To10 = this._allAvailablePercentageInPct.CountInRangeLeft(long.MinValue, 10) * 100f / availableMemPercentageCount,
                            From10To20 = this._allAvailablePercentageInPct.CountInRangeLeft(10, 20) * 100f / availableMemPercentageCount,
                            From20To30 = this._allAvailablePercentageInPct.CountInRangeLeft(20, 30) * 100f / availableMemPercentageCount,
                            From30To40 = this._allAvailablePercentageInPct.CountInRangeLeft(30, 40) * 100f / availableMemPercentageCount,
                            From40To50 = this._allAvailablePercentageInPct.CountInRangeLeft(40, 50) * 100f / availableMemPercentageCount,
                            From50To60 = this._allAvailablePercentageInPct.CountInRangeLeft(50, 60) * 100f / availableMemPercentageCount,
                            From60To70 = this._allAvailablePercentageInPct.CountInRangeLeft(60, 70) * 100f / availableMemPercentageCount,
                            From70To80 = this._allAvailablePercentageInPct.CountInRangeLeft(70, 80) * 100f / availableMemPercentageCount,
                            From80To90 = this._allAvailablePercentageInPct.CountInRangeLeft(80, 90) * 100f / availableMemPercentageCount,
                            From90To100 = this._allAvailablePercentageInPct.CountInRangeLeft(90, long.MaxValue) * 100f / availableMemPercentageCount,
                        };
                    }

                    // Pages per second statistics
                    if (this._allPagesPerSecond.Any())
                    {
                        // Zero readings are left out of the min, max and average so that idle
                        // samples do not pull the average down. They still count in the
                        // denominator of PagesPerSecondInPct.
                        var nonZeroPagesPerSecondData = this._allPagesPerSecond.Where(x => x > 0).ToList();

                        this._result.PagesPerSecond = nonZeroPagesPerSecondData.Any()
                           ? NumericalMeasureHelper.ComputeStatistics(nonZeroPagesPerSecondData, true, true, true, false, false, false).ToNumericalStatistics()
                           : new NumericalStatistics { Average = 0, Minimum = 0, Maximum = 0 };
                        // Below 10 samples the share is reported as 0 instead of being computed
                        // from a small base. Example: 12 samples with 3 nonzero gives 3 * 100 / 12
                        // = 25%.
                        this._result.PagesPerSecondInPct = this._allPagesPerSecond.Count >= 10 ? nonZeroPagesPerSecondData.Count * 100f / this._allPagesPerSecond.Count : 0;
                    }

                    // Usage percentage statistics
                    if (this._allUsageInPct.Any())
                    {
                        this._result.UsageInPct = NumericalMeasureHelper.ComputeStatistics(this._allUsageInPct, true, true, true, false, false, false).ToNumericalStatistics();
                        // Each usage value is truncated to a whole percent before grouping, so
                        // 41.2 and 41.9 both vote for 41.
                        var sortData = this._allUsageInPct.GroupBy(s => (ulong)s).ToDictionary(r => r.Key, r => r.Count()).OrderByDescending(x => x.Value);
                        // Every value that ties the highest count is appended to Mode, so Mode can
                        // hold more than one entry.
                        this._result.UsageInPct.Mode.AddRange(sortData.Where(x => x.Value == sortData.FirstOrDefault().Value).Select(x => (float?)x.Key));
                    }

                    return this._result;
                }
            }
        }
    }
}
