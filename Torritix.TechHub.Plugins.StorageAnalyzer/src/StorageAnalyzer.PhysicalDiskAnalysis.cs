/*
 * Turns raw per-disk performance samples into one summary per disk for a time window.
 * RunPhysicalDiskAnalysis rejects empty input, keeps samples whose timestamp is between fromTime
 * and toTime, groups them by item id and hands each group to AnalyzePhysicalDisk. If one group
 * fails, the error is logged and that disk is left out while the rest still produce results.
 * AnalyzePhysicalDisk averages the timing percentages, totals the transferred megabytes and takes
 * the latency figures from the newest sample.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using System.Linq;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Client.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
// ReSharper disable once RedundantUsingDirective

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAnalyzer
    {
        /// <summary>
        /// Logged at error level for each disk whose analysis throws; the exception itself goes to
        /// the debug log.
        /// </summary>
        private const string PhysicalDiskAnalysisErrorMsg = "Error during physical disk analysis";

        [AnalysisDependencies]
        private record PhysicalDiskAnalyzerDependencies(IEnumerable<CollectionSample<PhysicalDiskDynamicInfo>> PhysicalDiskDynamicInfo);

        [AnalysisMethod]
        private List<AnalysisDatatypeItem<PhysicalDiskAnalysis>> RunPhysicalDiskAnalysis(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            PhysicalDiskAnalyzerDependencies dependencies,
            CancellationToken ct)
        {
            // The null-conditional makes a null dependencies record fail this test as well. The
            // check runs before the time filter, so samples that all fall outside the window pass
            // here and just yield an empty result list.
            if (dependencies?.PhysicalDiskDynamicInfo.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException(
                    "Not enough PhysicalDiskDynamicInfo");
            }

            _log.Trace($"{nameof(RunPhysicalDiskAnalysis)}: Analyze disk dynamic data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}");
            List<AnalysisDatatypeItem<PhysicalDiskAnalysis>> result = new();
            foreach ((ItemId itemIdLocal, List<CollectionSample<PhysicalDiskDynamicInfo>> samples) in GroupSamplesByItemId(dependencies.PhysicalDiskDynamicInfo.Where(x=>x.Timestamp.Between(fromTime, toTime)).ToList()))
            {
                _log.Debug($"{nameof(RunPhysicalDiskAnalysis)}: Analyzing itemId : {itemIdLocal}");
                try
                {
                    // Each item is stamped with the current UTC time, not with any sample
                    // timestamp.
                    result.Add(
                        new(
                            AnalyzePhysicalDisk(samples),
                            itemIdLocal,
                            DateTimeOffset.UtcNow));
                }
                catch (Exception e)
                {
                    _log.Error(PhysicalDiskAnalysisErrorMsg)
                         .Debug(e, $"When Parsing \"{itemIdLocal}\"");
                }
            }

            return result;
        }

        private PhysicalDiskAnalysis AnalyzePhysicalDisk(IEnumerable<CollectionSample<PhysicalDiskDynamicInfo>> samples)
        {
            // An empty group throws here, which the caller's catch turns into a logged, skipped
            // disk.
            if (samples == null || !samples.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("AnalyzePhysicalDisk - samples for PhysicalDiskDynamicInfo is not valid");
            }
            
            // These queries are lazy, so each Any and Average below walks samples again. Samples
            // missing a value are skipped rather than counted as zero, and each value is cast to
            // int before averaging.
            IEnumerable<int>? idleTimeValues = samples.Where(x => x.Data.IdleTimePercentage != null)
                                                          .Select(x => (int)x.Data.IdleTimePercentage!.Value);

            IEnumerable<int>? readTimeValues = samples.Where(x => x.Data.ReadTimePercentage != null)
                                                      .Select(x => (int)x.Data.ReadTimePercentage!.Value);

            IEnumerable<int>? writeTimeValues = samples.Where(x => x.Data.WriteTimePercentage != null)
                                                       .Select(x => (int)x.Data.WriteTimePercentage!.Value);

            // An average falls back to 0 when no sample has that value; for example, idle values
            // 40 and 61 give 50.5, and no values give 0. The byte totals count a null Data as 0.
            // The latency fields come from the newest sample by timestamp; First cannot fail
            // because empty input was rejected above, but the value it yields can still be null.
            return new PhysicalDiskAnalysis
            {
                IdleTimePercentageAvg = idleTimeValues != null && idleTimeValues.Any() ? (float)idleTimeValues.Average() : 0,
                ReadTimePercentageAvg = readTimeValues != null && readTimeValues.Any() ? (float)readTimeValues.Average() : 0,
                WriteTimePercentageAvg = writeTimeValues != null && writeTimeValues.Any() ? (float)writeTimeValues.Average() : 0,
                TotalByteReadInMB = samples.Sum(x => x.Data?.ByteReadInMB ?? 0),
                TotalByteWriteInMB = samples.Sum(x => x.Data?.ByteWriteInMB ?? 0),
                AvgDiskMSPerRead = samples.OrderByDescending(x => x.Timestamp).First().Data?.AvgDiskMSPerRead,
                AvgDiskMSPerWrite = samples.OrderByDescending(x => x.Timestamp).First().Data?.AvgDiskMSPerWrite,
            };
        }
    }
}
